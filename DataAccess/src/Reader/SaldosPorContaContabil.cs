using DataAccess.Entity;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// Balances of the chart of accounts in a number of columns (months, units, plots...): each
    /// posting's debit minus credit is added to its account and to every mother account above it.
    /// Values are shown by the account's nature: credit-natured accounts (CREDORA) show credit minus
    /// debit, the others debit minus credit.
    /// </summary>
    internal class SaldosPorContaContabil
    {
        private readonly Dictionary<int, decimal[]> saldos = new Dictionary<int, decimal[]>();
        private readonly int colunas;

        public List<ContaContabilEntity> Contas { get; private set; }

        public SaldosPorContaContabil(List<ContaContabilEntity> contas, int colunas)
        {
            Contas = contas.OrderBy(c => c.Classificacao).ThenBy(c => c.CodigoReduzido).ToList();
            this.colunas = colunas;
        }

        /// <summary>
        /// Adds debit minus credit of a posting in the account to the column, up the mother chain.
        /// </summary>
        public void Soma(int idConta, int coluna, decimal debitoMenosCredito)
        {
            var porId = PorId;
            int? id = idConta;
            var visitadas = new HashSet<int>();
            while (id.HasValue && porId.ContainsKey(id.Value) && visitadas.Add(id.Value))
            {
                decimal[] valores;
                if (!saldos.TryGetValue(id.Value, out valores)) saldos[id.Value] = valores = new decimal[colunas];
                valores[coluna] += debitoMenosCredito;
                id = porId[id.Value].IdContaMae;
            }
        }

        public bool TemSaldo(int idConta)
        {
            decimal[] valores;
            return saldos.TryGetValue(idConta, out valores) && valores.Any(v => v != 0);
        }

        public bool TemMovimento(int idConta)
        {
            return saldos.ContainsKey(idConta);
        }

        /// <summary>
        /// The account's values by its nature (zeros when it has none).
        /// </summary>
        public decimal[] Valores(ContaContabilEntity conta)
        {
            decimal[] valores;
            if (!saldos.TryGetValue(conta.Id, out valores)) return new decimal[colunas];
            return conta.Natureza == "CREDORA" ? valores.Select(v => -v).ToArray() : valores.ToArray();
        }

        public List<ContaContabilEntity> Filhas(int? idContaMae)
        {
            return Contas.Where(c => c.IdContaMae == idContaMae).ToList();
        }

        private Dictionary<int, ContaContabilEntity> porId;
        private Dictionary<int, ContaContabilEntity> PorId
        {
            get { return porId ?? (porId = Contas.ToDictionary(c => c.Id)); }
        }
    }
}
