namespace Aplicativo.ConfiguracaoAPI
{
    /// <summary>
    /// Address of the REST API; every page fills {0} with its route, e.g. "Evento/Resultados".
    /// </summary>
    public static class ConexaoAPI
    {
        public static string BaseURL { get; set; } = "http://localhost:5000/api/{0}";
    }
}
