/*
 * Holds a budget with twelve monthly columns and a tree of Verba entries, and computes roll-up
 * totals over that tree. CarregaContas copies a four-level account hierarchy into Verba nodes, and
 * CriaColunas builds twelve month columns from the start date. CalculaBudget first has each
 * top-level non-indicator node sum its subtree through Verba.Calcula, then fills every INDICADOR
 * node from the top-level nodes ordered before it. Leaf values must be set before CalculaBudget
 * runs, and RemoveContasInativas relies on the ValorTotal it produces.
 */
using DataTransfer.Proxy;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace DataTransfer.DTO
{
	public partial class BudgetDTO : DTOBase
	{
        public int Id { get; set; }
        public byte[] TimeStamp { get; set; }
        public int Numero { get; set; }
        public int Versao { get; set; }

        /// <summary>
        /// The number is padded to at least three digits, so Numero 7 and Versao 2 give "007/2",
        /// while 1234 gives "1234/2".
        /// </summary>
        public string NumeroEVersao
        {
            get { return string.Format("{0:#000}/{1}", Numero, Versao); }
        }

        public string Titulo { get; set; }
        public int IdAnoAgricola { get; set; }
        public string AnoFormatado { get; set; }
        public List<int> IdsEmpresas { get; set; }
        public List<int> IdsUnidadesDeNegocio { get; set; }
        public string NomesDasEmpresas { get; set; }
        public string NomesDasUnidadesDeNegocio { get; set; }
        public List<Coluna> Colunas { get; set; }
        public List<Verba> Verbas { get; set; }

        /// <summary>
        /// Gathers only the fourth-level nodes, walking three fixed levels down from the top-level
        /// list; any branch that stops earlier adds nothing. It needs Verbas and each level-one to
        /// level-three VerbasSubordinadas list to be non-null, which CarregaContas sets up.
        /// </summary>
        public List<Verba> VerbasAnaliticas
        {
            get
            {
                var analiticas = new List<Verba>();
                foreach (var grau1 in Verbas)
                {
                    foreach (var grau2 in grau1.VerbasSubordinadas)
                    {
                        foreach (var grau3 in grau2.VerbasSubordinadas)
                        {
                            analiticas.AddRange(grau3.VerbasSubordinadas);
                        }
                    }
                }
                return analiticas;
            }
        }

        /// <summary>
        /// Reuses the existing list, clearing it first, so repeated calls never pile up columns.
        /// AddMonths moves past the year end, so a start in month 7 yields headers for months 07 to
        /// 12 and then 01 to 06 of the following year.
        /// </summary>
        public void CriaColunas(AnoAgricolaDTO anoAgricola)
        {
            if (Colunas == null)
                Colunas = new List<Coluna>();
            
            Colunas.Clear();

            var dataBase = anoAgricola.DataInicial;
            
            for (int i = 1; i <= 12; i++)
            {
                var c  = new Coluna();
                c.Mes = dataBase.Month;
                c.Ano = dataBase.Year;
                // In a custom format the "/" is the culture's date separator, so headers can
                // differ by culture.
                c.Cabecalho = dataBase.ToString("MM/yyyy");
                Colunas.Add(c);
                dataBase = dataBase.AddMonths(1);
            }
        }

        public void RemoveVerbas()
        {
            Verbas.Clear();
        }

        public void CalculaBudget()
        {
            // Non-indicator nodes roll up their own subtrees here, so the indicator pass below
            // reads finished values.
            foreach (var verba in Verbas)
            {
                if (verba.Natureza == "INDICADOR")
                {
                }
                else
                    verba.Calcula();
            }

            int ordemDoIndicadorAnterior = 0;

            var indicadores = Verbas.Where(v => v.Natureza == "INDICADOR").ToList();
            foreach (var indicador in indicadores)
            {
                // Zeroing first keeps a second call from adding onto totals left by an earlier
                // call.
                indicador.ValorInicial = indicador.Valor01 = indicador.Valor02 = indicador.Valor03 = indicador.Valor04 =
                    indicador.Valor05 = indicador.Valor06 = indicador.Valor07 = indicador.Valor08 = indicador.Valor09 =
                    indicador.Valor10 = indicador.Valor11 = indicador.Valor12 = 0;
                // The range includes the previous indicator's own Ordem, so indicators are
                // cumulative. With A(Ordem 1)=10, B(2)=5, IND1(3), C(4)=2 and IND2(5), IND1 sums A
                // and B to 15, and IND2 sums IND1 and C to 17. This depends on indicators
                // appearing in ascending Ordem within Verbas.
                var subordinadas = Verbas.Where(v => v.Ordem < indicador.Ordem && v.Ordem >= ordemDoIndicadorAnterior).ToList();
                ordemDoIndicadorAnterior = indicador.Ordem;
                foreach (var subordinada in subordinadas)
                {
                    indicador.ValorInicial += subordinada.ValorInicial;
                    indicador.Valor01 += subordinada.Valor01;
                    indicador.Valor02 += subordinada.Valor02;
                    indicador.Valor03 += subordinada.Valor03;
                    indicador.Valor04 += subordinada.Valor04;
                    indicador.Valor05 += subordinada.Valor05;
                    indicador.Valor06 += subordinada.Valor06;
                    indicador.Valor07 += subordinada.Valor07;
                    indicador.Valor08 += subordinada.Valor08;
                    indicador.Valor09 += subordinada.Valor09;
                    indicador.Valor10 += subordinada.Valor10;
                    indicador.Valor11 += subordinada.Valor11;
                    indicador.Valor12 += subordinada.Valor12;
                }

                indicador.ValorTotal = indicador.ValorInicial + indicador.Valor01 + indicador.Valor02 + indicador.Valor03 + indicador.Valor04
                    + indicador.Valor05 + indicador.Valor06 + indicador.Valor07 + indicador.Valor08 + indicador.Valor09
                    + indicador.Valor10 + indicador.Valor11 + indicador.Valor12;
            }
        }

        /// <summary>
        /// Collects every problem before throwing, so a single exception lists all missing fields,
        /// one per line. An IdAnoAgricola of zero counts as unset, and a title made only of
        /// whitespace counts as missing.
        /// </summary>
        public void Valida()
        {
            StringBuilder sb = new StringBuilder();

            if (IdAnoAgricola == 0)
                sb.AppendLine("Ano não informado!");

            if (Titulo == null || Titulo.Trim().Length == 0)
                sb.AppendLine("Título não informado!");

            if (sb.Length > 0)
                throw new Exception(sb.ToString());
        }

        /// <summary>
        /// Replaces Verbas completely. Only level-one accounts go into the top-level list, and
        /// deeper accounts are nested through VerbasSubordinadas. Every node built here is marked
        /// active, and Grau is copied from the source account rather than taken from its depth.
        /// </summary>
        public void CarregaContas(HierarquiaDeContasDoBudgetDTO contas)
        {
            Verbas = new List<Verba>();

            foreach (var grau1 in contas.Contas)
            {
                var verba1 = new Verba();
                verba1.VerbasSubordinadas = new List<Verba>();
                verba1.IdConta = grau1.Id;
                verba1.Grau = grau1.Grau;
                verba1.Natureza = grau1.Natureza;
                verba1.Ordem = grau1.Ordem;
                verba1.IsContaAtiva = true;
                verba1.DescricaoDaConta = grau1.Nome;
                Verbas.Add(verba1);
                foreach (var grau2 in grau1.Contas)
                {
                    var verba2 = new Verba();
                    verba2.VerbasSubordinadas = new List<Verba>();
                    verba2.IdConta = grau2.Id;
                    verba2.Grau = grau2.Grau;
                    verba2.Natureza = grau2.Natureza;
                    verba2.Ordem = grau2.Ordem;
                    verba2.IsContaAtiva = true;
                    verba2.DescricaoDaConta = grau2.Nome;
                    verba2.VerbasSubordinadas = new List<Verba>();
                    verba1.VerbasSubordinadas.Add(verba2);
                    foreach (var grau3 in grau2.Contas)
                    {
                        var verba3 = new Verba();
                        verba3.IdConta = grau3.Id;
                        verba3.Grau = grau3.Grau;
                        verba3.Natureza = grau3.Natureza;
                        verba3.Ordem = grau3.Ordem;
                        verba3.IsContaAtiva = true;
                        verba3.VerbasSubordinadas = new List<Verba>();
                        verba3.VerbasSubordinadas = new List<Verba>();
                        verba3.DescricaoDaConta = grau3.Nome;
                        verba2.VerbasSubordinadas.Add(verba3);
                        foreach (var grau4 in grau3.Contas)
                        {
                            // Fourth-level nodes get no child list. Calcula treats a null list as
                            // a leaf.
                            var verba4 = new Verba();
                            verba4.IdConta = grau4.Id;
                            verba4.Grau = grau4.Grau;
                            verba4.Natureza = grau4.Natureza;
                            verba4.Ordem = grau4.Ordem;
                            verba4.IsContaAtiva = true;
                            verba4.DescricaoDaConta = grau4.Nome;
                            verba3.VerbasSubordinadas.Add(verba4);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only top-level nodes are checked, and nested nodes are left in place. The candidates go
        /// into a separate list first, so removing from Verbas does not disturb the enumeration.
        /// Because the test reads ValorTotal, totals must already be computed.
        /// </summary>
        public void RemoveContasInativas()
        {
            var contasInativasSemValor = Verbas.Where(v => v.IdConta > 0 && v.IsContaAtiva == false && v.ValorTotal == 0).ToList();
            foreach (var contaInativa in contasInativasSemValor)
            {
                Verbas.Remove(contaInativa);
            }
        }

        /// <summary>
        /// One monthly column. Mes is 1 to 12 from DateTime.Month, and Cabecalho is the label shown
        /// for it.
        /// </summary>
        public class Coluna
        {
            public int Mes { get; set; }
            public int Ano { get; set; }
            public string Cabecalho { get; set; }
        }
    }

	public partial class BudgetDTO
	{
		/// <summary>
		/// A node in the budget tree with an initial amount, twelve monthly amounts and their
		/// total.
		/// </summary>
		public class Verba : DTOBase
		{
            public int Id { get; set; }
            public byte[] TimeStamp { get; set; }
            public int IdBudget { get; set; }
            public int IdConta { get; set; }
            public int Grau { get; set; }

            /// <summary>
            /// An entry with Grau 3 or lower counts as synthetic, and a Grau 4 entry does not.
            /// </summary>
            public bool IsSintetica
            {
                get { return Grau <= 3; }
            }

            public string Natureza { get; set; }
            public int Ordem { get; set; }
            public bool IsContaAtiva { get; set; }
            public string DescricaoDaConta { get; set; }
            public decimal ValorInicial { get; set; }
            public decimal Valor01 { get; set; }
            public decimal Valor02 { get; set; }
            public decimal Valor03 { get; set; }
            public decimal Valor04 { get; set; }
            public decimal Valor05 { get; set; }
            public decimal Valor06 { get; set; }
            public decimal Valor07 { get; set; }
            public decimal Valor08 { get; set; }
            public decimal Valor09 { get; set; }
            public decimal Valor10 { get; set; }
            public decimal Valor11 { get; set; }
            public decimal Valor12 { get; set; }
            public decimal ValorTotal { get; set; }
            /// <summary>
            /// Null or empty marks a leaf whose own monthly values are kept by Calcula.
            /// </summary>
            public List<Verba> VerbasSubordinadas { get; set; }

            /// <summary>
            /// A node with children discards its own amounts and rebuilds them by recursively
            /// calculating each child and adding its values month by month. A leaf keeps its
            /// amounts and only refreshes ValorTotal.
            /// </summary>
            public void Calcula()
            {
                if (VerbasSubordinadas != null && VerbasSubordinadas.Any())
                {
                    ValorInicial = 0;
                    Valor01 = 0;
                    Valor02 = 0;
                    Valor03 = 0;
                    Valor04 = 0;
                    Valor05 = 0;
                    Valor06 = 0;
                    Valor07 = 0;
                    Valor08 = 0;
                    Valor09 = 0;
                    Valor10 = 0;
                    Valor11 = 0;
                    Valor12 = 0;
                    foreach (var verbaSubordinada in VerbasSubordinadas)
                    {
                        verbaSubordinada.Calcula();
                        ValorInicial += verbaSubordinada.ValorInicial;
                        Valor01 += verbaSubordinada.Valor01;
                        Valor02 += verbaSubordinada.Valor02;
                        Valor03 += verbaSubordinada.Valor03;
                        Valor04 += verbaSubordinada.Valor04;
                        Valor05 += verbaSubordinada.Valor05;
                        Valor06 += verbaSubordinada.Valor06;
                        Valor07 += verbaSubordinada.Valor07;
                        Valor08 += verbaSubordinada.Valor08;
                        Valor09 += verbaSubordinada.Valor09;
                        Valor10 += verbaSubordinada.Valor10;
                        Valor11 += verbaSubordinada.Valor11;
                        Valor12 += verbaSubordinada.Valor12;
                    }
                }

                // Example: a leaf with ValorInicial 100 and 10 in every month gets a ValorTotal of
                // 100 + 12 × 10 = 220.
                ValorTotal = ValorInicial + Valor01 + Valor02 + Valor03 + Valor04
                    + Valor05 + Valor06 + Valor07 + Valor08 + Valor09
                    + Valor10 + Valor11 + Valor12;
            }
        }
    }
}
