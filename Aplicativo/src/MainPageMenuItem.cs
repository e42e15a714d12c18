namespace Aplicativo
{
    /// <summary>
    /// Flyout menu entry; MainPage picks the page by Id.
    /// </summary>
    public class MainPageMenuItem
    {
        public int Id { get; set; }

        public string Title { get; set; }
    }
}
