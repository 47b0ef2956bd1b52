/*
 * Holds the rows of an advance-billing balance per company and client, followed by one totalling
 * row that is always kept as the last item. The constructor starts the list with only that total
 * row. CarregaDetalhes and SubstituiDetalhes both take the current last row as the total, place
 * the given rows before it, and then recalculate its credit and debit sums. The nested filter
 * turns its two balance flags into a comma-separated status text.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace DataTransfer.DTO
{
    public class BalancoDeFaturamentoAntecipadoDTO : DTOBase
    {
        /* PROPRIEDADES */

        public BindingList<Detalhe> Detalhes { get; set; }

        /* CLASSE FILTRO */

        public class Filtro : INotifyPropertyChanged
        {
            /* PROPRIEDADES */

            public List<int> IdsEmpresas { get; set; }

            public string NomesDasEmpresas { get; set; }

            public bool ConsiderarComSaldo { get; set; }

            public bool ConsiderarSemSaldo { get; set; }

            public string TextoSituacao
            {
                get
                {
                    string textoFiltro = string.Empty;

                    if (ConsiderarComSaldo)
                        textoFiltro += "Com saldo, ";

                    if (ConsiderarSemSaldo)
                        textoFiltro += "Sem saldo, ";

                    // Each label ends in ", ", so cutting the last two characters removes the
                    // trailing separator; both flags give "Com saldo, Sem saldo", and with neither
                    // flag the text stays empty.
                    if (textoFiltro.Length > 0)
                        textoFiltro = textoFiltro.Substring(0, textoFiltro.Length - 2);

                    return textoFiltro;
                }
            }

            public event PropertyChangedEventHandler PropertyChanged;
        }

        /* CONSTRUTORES */

        public BalancoDeFaturamentoAntecipadoDTO()
        {
            Detalhes = new BindingList<Detalhe>();

            //REGISTRO TOTALIZADOR
            Detalhes.Add(new Detalhe { NomeDaEmpresa = "TOTAL", IsTotal = true });
        }

        /* METODOS PUBLICOS */

        public void CarregaDetalhes(List<Detalhe> detalhes)
        {
            // This assumes the total row is last, which the constructor and both loading methods
            // maintain; on an empty list Last would throw.
            Detalhe registroTotalizador = Detalhes.Last();

            // A new BindingList object replaces the old one here, so anyone holding the previous
            // reference still sees the old list.
            Detalhes = new BindingList<Detalhe>(detalhes);
            Detalhes.Add(registroTotalizador);

            calculaTotais();
        }

        public void SubstituiDetalhes(IEnumerable<Detalhe> detalhes)
        {
            Detalhe registroTotalizador = Detalhes.Last();

            // Unlike CarregaDetalhes, this clears the existing BindingList in place, so holders of
            // its reference see the new rows.
            Detalhes.Clear();
            foreach (Detalhe detalhe in detalhes)
            {
                Detalhes.Add(detalhe);
            }

            Detalhes.Add(registroTotalizador);

            calculaTotais();
        }

        /* METODOS PRIVADOS */

        private void calculaTotais()
        {
            Detalhe registroTotalizador = Detalhes.Last();

            // The total row is excluded so its previous sums are not counted again; rows with
            // credits 100 and 50 give a total of 150.
            registroTotalizador.ValorCreditos = Detalhes.Where(d => !d.IsTotal).Select(d => d.ValorCreditos).Sum();
            registroTotalizador.ValorDebitos = Detalhes.Where(d => !d.IsTotal).Select(d => d.ValorDebitos).Sum();
        }

        /* CLASSE DETALHE */

        public class Detalhe
        {
            /* PROPRIEDADES */

            public int IdEmpresa { get; set; }
            public int IdCliente { get; set; }
            public string NomeDaEmpresa { get; set; }
            public string NomeDoCliente { get; set; }
            public string NomeFantasiaDoCliente { get; set; }
            public decimal ValorCreditos { get; set; }
            public decimal ValorDebitos { get; set; }
            public bool IsTotal { get; set; }

            /// <summary>
            /// The balance is positive when credits exceed debits; on the total row it is the
            /// overall balance once calculaTotais has run.
            /// </summary>
            public decimal ValorSaldo { get { return ValorCreditos - ValorDebitos; } }
        }
    }
}
