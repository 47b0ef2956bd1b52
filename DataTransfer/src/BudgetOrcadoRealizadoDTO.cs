/*
 * Holds a budget-versus-actual report as month columns plus a tree of account rows, each row
 * carrying twelve monthly budgeted and realized values. Calcula rolls values up from the leaves to
 * the top-level rows, then rebuilds each top-level "INDICADOR" row as a sum over the top-level
 * rows ordered before it. The months-realized count comes from the fourth-level rows and limits
 * the budget-to-date figures. RemoveVerbasZeradas reads the totals that Calcula writes, so those
 * totals should be current before it runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataTransfer.DTO
{
    public class BudgetOrcadoRealizadoDTO : DTOBase
    {
        public class Coluna
        {
            public int Mes { get; set; }
            public int Ano { get; set; }
            /// <summary>
            /// Pads month to two digits and year to four, separated by a slash.
            /// </summary>
            public string Texto => string.Format("{0:00}/{1:0000}", Mes, Ano);
        }
        public class Verba : DTOBase
        {
            public int IdConta { get; set; }
            public int Grau { get; set; }
            public string Natureza { get; set; }
            public bool IsContaAtiva { get; set; }
            public int Ordem { get; set; }
            public string DescricaoDaConta { get; set; }
            public decimal ValorSaldoInicial { get; set; }
            public decimal[] ValorRealizado { get; set; }
            public decimal ValorRealizadoTotal { get; set; }
            public decimal[] ValorOrcado { get; set; }
            public decimal ValorOrcadoAteAData { get; set; }
            public decimal ValorOrcadoTotal { get; set; }
            public List<Verba> VerbasSubordinadas { get; set; }
            /// <summary>
            /// Scans from the last month backwards and returns the 1-based position of the latest
            /// nonzero realized month. For example, values only in months 2 and 5 give 5, so zero
            /// months in between are ignored; all zeros give 0.
            /// </summary>
            public int NumeroDeMesesRealizados {
                get {
                    for (int i = 11; i >= 0; i--)
                    {
                        if (ValorRealizado[i] != 0m)
                            return i + 1;
                    }
                    return 0;
                }
            }
            public void ZeraValoresOrcados() //Chamar antes de acumular valores orçados das subordinadas
            {
                for (int i = 0; i < 12; i++)
                    ValorOrcado[i] = 0m;
            }
            public void ZeraValoresRealizados() //Chamar antes de acumular valores realizados das subordinadas
            {
                for (int i = 0; i < 12; i++)
                    ValorRealizado[i] = 0m;
            }
            /// <summary>
            /// Rows with subordinates discard their own values and rebuild them from the
            /// recursively computed children. Leaf rows keep their loaded values and only get their
            /// totals computed.
            /// </summary>
            public void Calcula(int numeroDeMesesRealizados)
            {
                if (VerbasSubordinadas != null && VerbasSubordinadas.Any())
                {
                    ValorSaldoInicial = 0;
                    ZeraValoresOrcados();
                    ZeraValoresRealizados();
                    foreach (Verba verbaSubordinada in VerbasSubordinadas)
                    {
                        verbaSubordinada.Calcula(numeroDeMesesRealizados);
                        ValorSaldoInicial += verbaSubordinada.ValorSaldoInicial;
                        for (int i = 0; i < 12; i++)
                        {
                            ValorOrcado[i] += verbaSubordinada.ValorOrcado[i];
                            ValorRealizado[i] += verbaSubordinada.ValorRealizado[i];
                        }
                    }
                }
                ValorOrcadoTotal = ValorSaldoInicial + ValorOrcado.Sum();
                // Sums the first n months, e.g. n = 3 adds January to March only.
                ValorOrcadoAteAData = numeroDeMesesRealizados == 0 ? 0 : ValorOrcado.Take(numeroDeMesesRealizados).Sum();
                // The realized total also starts from the opening balance, the same way as the
                // budget total.
                ValorRealizadoTotal = ValorSaldoInicial + ValorRealizado.Sum();
            }
            /// <summary>
            /// Removes the row if it is a direct child, otherwise searches each child's subtree
            /// depth-first.
            /// </summary>
            public void RemoveVerbaSubordinada(Verba verba) //Para ser chamado pelo primeiro da hierarquia
            {
                if (VerbasSubordinadas.Contains(verba))
                    VerbasSubordinadas.Remove(verba);
                else
                    foreach (Verba v in VerbasSubordinadas)
                        v.RemoveVerbaSubordinada(verba);
            }

        }

        public string NumeroVersaoETitulo { get; set; }
        public string AnoFormatado { get; set; }
        public string NomesDasEmpresas { get; set; }
        public string NomesDasUnidadesDeNegocio { get; set; }
        public List<Coluna> Colunas { get; set; }
        public List<Verba> Verbas { get; set; }
        /// <summary>
        /// Collects only rows exactly four levels deep (children of grandchildren of top-level
        /// rows), building a new list on every read.
        /// </summary>
        public List<Verba> VerbasAnaliticas
        {
            get
            {
                List<Verba> verbasAnaliticas = new List<Verba>();
                foreach(Verba verba in Verbas)
                    foreach (Verba subverba1 in verba.VerbasSubordinadas)
                        foreach (Verba subverba2 in subverba1.VerbasSubordinadas)
                            verbasAnaliticas.AddRange(subverba2.VerbasSubordinadas);
                return verbasAnaliticas;
            }
        }
        public int NumeroDeMesesRealizados
        {
            get
            {
                if (VerbasAnaliticas == null)
                    return 0;
                // Takes the maximum over leaf rows, e.g. leaves with 3 and 5 realized months give
                // 5.
                int m = 0;
                foreach (Verba v in VerbasAnaliticas)
                    m = Math.Max(m, v.NumeroDeMesesRealizados);
                return m;
            }
        }
        public void RemoveVerbasZeradas()
        {
            List<Verba> VA = VerbasAnaliticas;
            // Materialized with ToList so the leaf list is fixed before any removal changes the
            // tree.
            List<Verba> emVerdeVerbasZeradas = VA.Where(v => v.ValorOrcadoTotal == 0 && v.ValorRealizadoTotal == 0).ToList();
            foreach(Verba v in emVerdeVerbasZeradas)
                removeVerba(v);
        }
        /// <summary>
        /// Non-indicator rows are rolled up first so that indicators can sum their finished values
        /// in the second pass.
        /// </summary>
        public void Calcula()
        {
            int m = NumeroDeMesesRealizados;
            foreach(Verba v in Verbas)
            {
                if (v.Natureza == "INDICADOR")
                    continue;
                v.Calcula(m);
            }
            int ordemDoIndicadorAnterior = 0;
            List<Verba> indicadores = Verbas.Where(v => v.Natureza == "INDICADOR").ToList();
            foreach(Verba indicador in indicadores)
            {
                indicador.ZeraValoresOrcados();
                indicador.ZeraValoresRealizados();
                indicador.ValorSaldoInicial = 0m;
                // Selects rows whose Ordem lies from the previous indicator's Ordem (inclusive) up
                // to this one's (exclusive). With indicators at 5 and 10, the first sums Ordem 0
                // to 4 and the second sums 5 to 9, which includes the first indicator, so its sums
                // carry into the next one.
                List<Verba> verbasQueAIndicadorSomente = Verbas.Where(v => v.Ordem < indicador.Ordem && v.Ordem >= ordemDoIndicadorAnterior).ToList();
                ordemDoIndicadorAnterior = indicador.Ordem;
                foreach(Verba v in verbasQueAIndicadorSomente)
                {
                    for (int i = 0; i < 12; i++)
                    {
                        indicador.ValorOrcado[i] += v.ValorOrcado[i];
                        indicador.ValorRealizado[i] += v.ValorRealizado[i];
                    }
                    indicador.ValorSaldoInicial += v.ValorSaldoInicial;
                }
                indicador.ValorOrcadoTotal = indicador.ValorSaldoInicial + indicador.ValorOrcado.Sum();
                // Uses the same month count as the regular rows, taken from the leaves.
                indicador.ValorOrcadoAteAData = m == 0 ? 0 : indicador.ValorOrcado.Take(m).Sum();
                indicador.ValorRealizadoTotal = indicador.ValorSaldoInicial + indicador.ValorRealizado.Sum();
            }
        }
        /// <summary>
        /// Checks the top-level list first, then hands the search to each top-level row's recursive
        /// removal.
        /// </summary>
        private void removeVerba(Verba verba) //Para ser chamado pelo primeiro da hierarquia
        {
            if (Verbas.Contains(verba))
                Verbas.Remove(verba);
            else
                foreach (Verba v in Verbas)
                    v.RemoveVerbaSubordinada(verba);

        }
    }
}
