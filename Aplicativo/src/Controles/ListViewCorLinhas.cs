namespace Aplicativo.Controles
{
    using Xamarin.Forms;

    /// <summary>
    /// ListViewCorLinhas 
    /// </summary>
    /// <seealso cref="Xamarin.Forms.ListView" />
    public class ListViewCorLinhas : ListView
    {
        /// <summary>
        /// Sobreescrita do metodo onde atualiza o conteudo da celula.
        /// </summary>
        /// <param name="content">Conteúdo por meio de um List.</param>
        /// <param name="index">Index do item.</param>
        protected override void SetupContent(Cell content, int index)
        {
            base.SetupContent(content, index);

            // Cells that are not a ViewCell keep their default background.
            var viewCell = content as ViewCell;

            // Validação de nulo na instancia do viewCell.View
            if (viewCell != null && viewCell.View != null)
            {
                // Even indices (0, 2, …) get the green tint and odd ones get white, so the first
                // row is tinted.
                viewCell.View.BackgroundColor = ((index % 2) == 0) ? Xamarin.Forms.Color.FromHex("#e8f3e4") : Xamarin.Forms.Color.White;
            }
        }
    }
}
