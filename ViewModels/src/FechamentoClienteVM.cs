/*
 * Saldo is fees minus prizes minus payments, for example 500 − 200 − 100 = 200. Both lists must be
 * set before it is read.
 */
using System.Collections.Generic;
using System.Linq;
using Dominio.Entidades.GerenciamentoProva;

namespace ViewModels
{
    public class FechamentoClienteVM
    {
        public IList<Inscricao> Inscricoes { get; set; }
        public IList<FichaCliente> Pagamentos { get; set; }

        public decimal Saldo { get { return Inscricoes.Sum(x => x.Valor) - Inscricoes.Sum(x => x.Premio) - Pagamentos.Sum(x => x.Valor); } }
    }
}
