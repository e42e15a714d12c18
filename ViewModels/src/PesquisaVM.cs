/*
 * Search options: an expression, an exact-match flag and which categories to search. A new
 * instance searches events and competitors only, without exact matching.
 */
namespace ViewModels
{
    public class PesquisaVM
    {
        public PesquisaVM()
        {
            PesquisaExata = false;
            Eventos = true;
            Competidores = true;
            Cavalos = false;
            Noticias = false;
        }

        public string Expressao { get; set; }
        public bool PesquisaExata { get; set; }

        public bool Eventos { get; set; }
        public bool Competidores { get; set; }
        public bool Cavalos { get; set; }
        public bool Noticias { get; set; }
    }
}
