/*
 * Holds an identifier, a run ("Passada") and a time, all as plain strings.
 */
namespace ViewModels
{
    public class AtualizaTempoVM
    {
        public string Id { get; set; }

        public string Passada { get; set; }

        public string Tempo { get; set; }
    }
}
