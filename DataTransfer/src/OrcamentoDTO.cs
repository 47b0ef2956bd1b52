/*
 * Holds the rows and month columns of an OrcamentoDTO, with change notification on every property,
 * and computes its DRE lines. CriaColunas lays out up to twelve month columns from DataInicial.
 * CarregaContas builds one header row per DRE group followed by that group's account rows.
 * carregaValoresDoDRE fills account rows from accounting movements matched by column month, and
 * CalculaOrcamento then totals rows, sums each header from its accounts and derives the subtotal
 * lines in a fixed order. CarregaValoresDoDRE runs these steps in the order they need, once
 * Colunas has been built.
 */
using Constants;
using Infra.TypeExtension;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;

namespace DataTransfer.DTO
{
    /// <summary>
    /// Every setter goes through DefineValor, so PropertyChanged fires only on a real change, and
    /// setters that feed NumeroEVersao or NumeroDeMeses also notify those computed properties. The
    /// class never creates Verbas, so it must be assigned a list before CarregaContas, RemoveVerbas
    /// or CalculaOrcamento run.
    /// </summary>
    public class OrcamentoDTO : INotifyPropertyChanged
    {
        /// <summary>
        /// Upper bound on month columns and on the ValorNN slots of Verba; CriaColunas never makes
        /// more columns than this, and carregaValoresDoDRE never reads more.
        /// </summary>
        public const int NumeroMaximoDeMeses = 12;

        /// <summary>
        /// One month column: Mes and Ano come from the running date in CriaColunas, and Cabecalho
        /// is that date formatted as MM/yyyy.
        /// </summary>
        public class Coluna
        {
            public int Mes { get; set; }
            public int Ano { get; set; }
            public string Cabecalho { get; set; }
        }

        /// <summary>
        /// One grid row, in one of two kinds built by CarregaContas. A group header has Grupo null,
        /// IdConta 0 and the group name as DescricaoDaConta. An account row has Grupo set to its
        /// header's name and IdConta set to the account id. Valor01 to Valor12 follow column
        /// position, not calendar month, and ValorTotal is in step only after calculaTotalDaVerba
        /// runs.
        /// </summary>
        public class Verba : INotifyPropertyChanged
        {
            private int id;
            private byte[] timeStamp;
            private int idOrcamento;
            private string grupo;
            private int idConta;
            private bool isContaAtiva;
            private string descricaoDaConta;
            private decimal valor01;
            private decimal valor02;
            private decimal valor03;
            private decimal valor04;
            private decimal valor05;
            private decimal valor06;
            private decimal valor07;
            private decimal valor08;
            private decimal valor09;
            private decimal valor10;
            private decimal valor11;
            private decimal valor12;
            /// <summary>
            /// Written by calculaTotalDaVerba and read by RemoveContasInativas to decide whether an
            /// inactive account row can be dropped.
            /// </summary>
            private decimal valorTotal;

            public event PropertyChangedEventHandler PropertyChanged;

            public int Id { get => id; set { if (DefineValor(ref id, value)) NotifyPropertyChanged(nameof(Id)); } }
            public byte[] TimeStamp { get => timeStamp; set { if (DefineValor(ref timeStamp, value)) NotifyPropertyChanged(nameof(TimeStamp)); } }
            public int IdOrcamento { get => idOrcamento; set { if (DefineValor(ref idOrcamento, value)) NotifyPropertyChanged(nameof(IdOrcamento)); } }
            public string Grupo { get => grupo; set { if (DefineValor(ref grupo, value)) NotifyPropertyChanged(nameof(Grupo)); } }
            public int IdConta { get => idConta; set { if (DefineValor(ref idConta, value)) NotifyPropertyChanged(nameof(IdConta)); } }
            public bool IsContaAtiva { get => isContaAtiva; set { if (DefineValor(ref isContaAtiva, value)) NotifyPropertyChanged(nameof(IsContaAtiva)); } }
            public string DescricaoDaConta { get => descricaoDaConta; set { if (DefineValor(ref descricaoDaConta, value)) NotifyPropertyChanged(nameof(DescricaoDaConta)); } }
            public decimal Valor01 { get => valor01; set { if (DefineValor(ref valor01, value)) NotifyPropertyChanged(nameof(Valor01)); } }
            public decimal Valor02 { get => valor02; set { if (DefineValor(ref valor02, value)) NotifyPropertyChanged(nameof(Valor02)); } }
            public decimal Valor03 { get => valor03; set { if (DefineValor(ref valor03, value)) NotifyPropertyChanged(nameof(Valor03)); } }
            public decimal Valor04 { get => valor04; set { if (DefineValor(ref valor04, value)) NotifyPropertyChanged(nameof(Valor04)); } }
            public decimal Valor05 { get => valor05; set { if (DefineValor(ref valor05, value)) NotifyPropertyChanged(nameof(Valor05)); } }
            public decimal Valor06 { get => valor06; set { if (DefineValor(ref valor06, value)) NotifyPropertyChanged(nameof(Valor06)); } }
            public decimal Valor07 { get => valor07; set { if (DefineValor(ref valor07, value)) NotifyPropertyChanged(nameof(Valor07)); } }
            public decimal Valor08 { get => valor08; set { if (DefineValor(ref valor08, value)) NotifyPropertyChanged(nameof(Valor08)); } }
            public decimal Valor09 { get => valor09; set { if (DefineValor(ref valor09, value)) NotifyPropertyChanged(nameof(Valor09)); } }
            public decimal Valor10 { get => valor10; set { if (DefineValor(ref valor10, value)) NotifyPropertyChanged(nameof(Valor10)); } }
            public decimal Valor11 { get => valor11; set { if (DefineValor(ref valor11, value)) NotifyPropertyChanged(nameof(Valor11)); } }
            public decimal Valor12 { get => valor12; set { if (DefineValor(ref valor12, value)) NotifyPropertyChanged(nameof(Valor12)); } }
            public decimal ValorTotal { get => valorTotal; set { if (DefineValor(ref valorTotal, value)) NotifyPropertyChanged(nameof(ValorTotal)); } }

            /// <summary>
            /// Raised after the field is stored, so handlers reading the property see the new
            /// value.
            /// </summary>
            protected void NotifyPropertyChanged(string propertyName)
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private DateTime dataInicial;
        private DateTime dataFinal;

        /// <summary>
        /// Header rows (Grupo null) keyed by DescricaoDaConta. Built on the first CalculaOrcamento
        /// after RemoveVerbas and reused after that, so later changes to Verbas do not show here
        /// until RemoveVerbas resets it.
        /// </summary>
        private Dictionary<string, Verba> gruposDic;
        /// <summary>
        /// Account rows grouped by Grupo. Indexing a missing key returns an empty sequence, so a
        /// header with no accounts sums to zero. It is built and reset together with gruposDic.
        /// </summary>
        private ILookup<string, Verba> verbasLookup;

        private int id;
        private byte[] timeStamp;
        private int numero;
        private int versao;
        private string titulo;
        private string abrangencia;
        private List<int> idsEmpresas;
        private List<int> idsUnidadesDeNegocio;
        private List<int> idsCentrosDeCustos;
        private string nomesDasEmpresas;
        private string nomesDasUnidadesDeNegocio;
        private string nomesDosCentrosDeCustos;
        private List<Coluna> colunas;
        private List<Verba> verbas;

        public event PropertyChangedEventHandler PropertyChanged;

        public int Id { get => id; set { if (DefineValor(ref id, value)) NotifyPropertyChanged(nameof(Id)); } }
        /// <summary>
        /// DefineValor compares arrays by reference, so assigning a new array with the same bytes
        /// still notifies.
        /// </summary>
        public byte[] TimeStamp { get => timeStamp; set { if (DefineValor(ref timeStamp, value)) NotifyPropertyChanged(nameof(TimeStamp)); } }
        /// <summary>
        /// NumeroEVersao is notified as well because it is computed from this field and has no
        /// setter of its own.
        /// </summary>
        public int Numero
        {
            get => numero;
            set
            {
                if (DefineValor(ref numero, value))
                {
                    NotifyPropertyChanged(nameof(NumeroEVersao));
                    NotifyPropertyChanged(nameof(Numero));
                }
            }
        }
        public int Versao
        {
            get => versao;
            set
            {
                if (DefineValor(ref versao, value))
                {
                    NotifyPropertyChanged(nameof(NumeroEVersao));
                    NotifyPropertyChanged(nameof(Versao));
                }
            }
        }
        /// <summary>
        /// Numero is zero-padded to at least three digits. Numero 7 with Versao 2 gives "007/2",
        /// and Numero 1234 gives "1234/2".
        /// </summary>
        public string NumeroEVersao => $"{Numero:#000}/{Versao}";
        public string Titulo { get => titulo; set { if (DefineValor(ref titulo, value)) NotifyPropertyChanged(nameof(Titulo)); } }
        /// <summary>
        /// The inequality test runs before SpecifyKind, and DateTime equality ignores Kind, so a
        /// value with the same ticks but another Kind is not stored. SpecifyKind only relabels the
        /// value as UTC without shifting it. NumeroDeMeses is notified because it is derived from
        /// both dates.
        /// </summary>
        public DateTime DataInicial
        {
            get => dataInicial;
            set
            {
                if(dataInicial != value)
                {
                    dataInicial = DateTime.SpecifyKind(value, DateTimeKind.Utc);
                    NotifyPropertyChanged(nameof(NumeroDeMeses));
                    NotifyPropertyChanged(nameof(DataInicial));
                }
            }
        }
        /// <summary>
        /// Same rules as DataInicial: compared by ticks, stored relabelled as UTC, and
        /// NumeroDeMeses notified alongside.
        /// </summary>
        public DateTime DataFinal {
            get => dataFinal;
            set
            {
                if(dataFinal != value)
                {
                    dataFinal = DateTime.SpecifyKind(value, DateTimeKind.Utc);
                    NotifyPropertyChanged(nameof(NumeroDeMeses));
                    NotifyPropertyChanged(nameof(DataFinal));
                }
            }
        }
        public string Abrangencia { get => abrangencia; set { if (DefineValor(ref abrangencia, value)) NotifyPropertyChanged(nameof(Abrangencia)); } }
        /// <summary>
        /// Lists compare by reference, so adding or removing ids in place raises no notification;
        /// only assigning another list does.
        /// </summary>
        public List<int> IdsEmpresas { get => idsEmpresas; set { if (DefineValor(ref idsEmpresas, value)) NotifyPropertyChanged(nameof(IdsEmpresas)); } }
        public List<int> IdsUnidadesDeNegocio { get => idsUnidadesDeNegocio; set { if (DefineValor(ref idsUnidadesDeNegocio, value)) NotifyPropertyChanged(nameof(IdsUnidadesDeNegocio)); } }
        public List<int> IdsCentrosDeCustos { get => idsCentrosDeCustos; set { if (DefineValor(ref idsCentrosDeCustos, value)) NotifyPropertyChanged(nameof(IdsCentrosDeCustos)); } }
        public string NomesDasEmpresas { get => nomesDasEmpresas; set { if (DefineValor(ref nomesDasEmpresas, value)) NotifyPropertyChanged(nameof(NomesDasEmpresas)); } }
        public string NomesDasUnidadesDeNegocio { get => nomesDasUnidadesDeNegocio; set { if (DefineValor(ref nomesDasUnidadesDeNegocio, value)) NotifyPropertyChanged(nameof(NomesDasUnidadesDeNegocio)); } }
        public string NomesDosCentrosDeCustos { get => nomesDosCentrosDeCustos; set { if (DefineValor(ref nomesDosCentrosDeCustos, value)) NotifyPropertyChanged(nameof(NomesDosCentrosDeCustos)); } }
        /// <summary>
        /// Has no backing field and is recomputed from both dates on every read, which is why each
        /// date setter notifies it.
        /// </summary>
        public int NumeroDeMeses => DataInicial.DiferencaEmMeses(DataFinal);
        public List<Coluna> Colunas { get => colunas; set { if (DefineValor(ref colunas, value)) NotifyPropertyChanged(nameof(Colunas)); } }
        public List<Verba> Verbas { get => verbas; set { if (DefineValor(ref verbas, value)) NotifyPropertyChanged(nameof(Verbas)); } }

        /// <summary>
        /// Refills Colunas, reusing the existing list when there is one, starting at DataInicial
        /// and advancing one month per column. The loop runs NumeroMaximoDeMeses times and skips
        /// positions past numeroDeColunas, so at most twelve columns are made, and zero or a
        /// negative count gives an empty list. Starting in November with three columns yields
        /// November, December and January, and AddMonths carries the year over.
        /// </summary>
        public void CriaColunas(int numeroDeColunas)
        {
            if (Colunas == null)
                Colunas = new List<Coluna>();

            Colunas.Clear();

            var data = DataInicial;
            for (int i = 1; i <= NumeroMaximoDeMeses; i++)
            {
                if (i > numeroDeColunas)
                    continue;

                var coluna = new Coluna();
                coluna.Mes = data.Month;
                coluna.Ano = data.Year;
                coluna.Cabecalho = data.ToString("MM/yyyy");
                Colunas.Add(coluna);

                data = data.AddMonths(1);
            }
        }

        /// <summary>
        /// Drops the rows and both caches so the next CalculaOrcamento rebuilds the caches from the
        /// new rows; clearing Verbas alone would leave the caches pointing at the old row objects.
        /// Throws if Verbas is null.
        /// </summary>
        public void RemoveVerbas()
        {
            Verbas.Clear();

            gruposDic = null;
            verbasLookup = null;
        }

        /// <summary>
        /// Order matters: account rows are totalled first, then each header is summed from its
        /// accounts, and each derived line reads headers already filled in this pass. Worked month:
        /// RECEITA BRUTA 1000 and DEDUÇÕES DA RECEITA BRUTA 150 give RECEITA LÍQUIDA 850; CUSTOS
        /// 400 gives LUCRO BRUTO 450; DESPESAS 200 gives RESULTADO OPERACIONAL 250 and TOTAL DOS
        /// CUSTOS E DESPESAS 600; RECEITAS NÃO OPERACIONAIS 30 and DESPESAS NÃO OPERACIONAIS 10
        /// give RESULTADO 270.
        /// </summary>
        public void CalculaOrcamento()
        {
            foreach (var v in Verbas)
            {
                // IdConta 0 marks a header, whose values come from the group sums further down.
                if (v.IdConta == 0)
                    continue;

                calculaTotalDaVerba(v);
            }

            if (gruposDic == null)
                gruposDic = Verbas.Where(d => d.Grupo == null).ToDictionary(d => d.DescricaoDaConta);

            if (verbasLookup == null)
                verbasLookup = Verbas.Where(d => d.Grupo != null).ToLookup(d => d.Grupo);

            // The header is summed over the accounts whose Grupo equals its DescricaoDaConta, and
            // then its own total is taken from those sums.
            if (gruposDic.ContainsKey("RECEITA BRUTA"))
            {
                var receitaBruta = gruposDic["RECEITA BRUTA"];
                calculaTotalDoGrupo(receitaBruta, verbasLookup[receitaBruta.DescricaoDaConta]);
                calculaTotalDaVerba(receitaBruta);
            }

            if (gruposDic.ContainsKey("DEDUÇÕES DA RECEITA BRUTA"))
            {
                var deducoesDaReceitaBruta = gruposDic["DEDUÇÕES DA RECEITA BRUTA"];
                calculaTotalDoGrupo(deducoesDaReceitaBruta, verbasLookup[deducoesDaReceitaBruta.DescricaoDaConta]);
                calculaTotalDaVerba(deducoesDaReceitaBruta);
            }

            // Runs only when all three headers exist. Otherwise RECEITA LÍQUIDA keeps the monthly
            // values it already held, and LUCRO BRUTO below still reads them.
            if (gruposDic.ContainsKey("RECEITA BRUTA")
                && gruposDic.ContainsKey("DEDUÇÕES DA RECEITA BRUTA")
                && gruposDic.ContainsKey("RECEITA LÍQUIDA"))
            {

                var receitaBruta = gruposDic["RECEITA BRUTA"];
                var deducoesDaReceitaBruta = gruposDic["DEDUÇÕES DA RECEITA BRUTA"];
                var receitaLiquida = gruposDic["RECEITA LÍQUIDA"];

                receitaLiquida.Valor01 = receitaBruta.Valor01 - deducoesDaReceitaBruta.Valor01;
                receitaLiquida.Valor02 = receitaBruta.Valor02 - deducoesDaReceitaBruta.Valor02;
                receitaLiquida.Valor03 = receitaBruta.Valor03 - deducoesDaReceitaBruta.Valor03;
                receitaLiquida.Valor04 = receitaBruta.Valor04 - deducoesDaReceitaBruta.Valor04;
                receitaLiquida.Valor05 = receitaBruta.Valor05 - deducoesDaReceitaBruta.Valor05;
                receitaLiquida.Valor06 = receitaBruta.Valor06 - deducoesDaReceitaBruta.Valor06;
                receitaLiquida.Valor07 = receitaBruta.Valor07 - deducoesDaReceitaBruta.Valor07;
                receitaLiquida.Valor08 = receitaBruta.Valor08 - deducoesDaReceitaBruta.Valor08;
                receitaLiquida.Valor09 = receitaBruta.Valor09 - deducoesDaReceitaBruta.Valor09;
                receitaLiquida.Valor10 = receitaBruta.Valor10 - deducoesDaReceitaBruta.Valor10;
                receitaLiquida.Valor11 = receitaBruta.Valor11 - deducoesDaReceitaBruta.Valor11;
                receitaLiquida.Valor12 = receitaBruta.Valor12 - deducoesDaReceitaBruta.Valor12;

                calculaTotalDaVerba(receitaLiquida);
            }

            // CUSTOS is read without a ContainsKey check, so rows without this header throw
            // KeyNotFoundException here; DESPESAS below behaves the same way.
            var custos = gruposDic["CUSTOS"];
            calculaTotalDoGrupo(custos, verbasLookup[custos.DescricaoDaConta]);
            calculaTotalDaVerba(custos);

            // custos is the header filled just above, so LUCRO BRUTO uses this pass's costs.
            if (gruposDic.ContainsKey("RECEITA LÍQUIDA")
                && gruposDic.ContainsKey("LUCRO BRUTO"))
            {
                var receitaLiquida = gruposDic["RECEITA LÍQUIDA"];
                var lucroBruto = gruposDic["LUCRO BRUTO"];

                lucroBruto.Valor01 = receitaLiquida.Valor01 - custos.Valor01;
                lucroBruto.Valor02 = receitaLiquida.Valor02 - custos.Valor02;
                lucroBruto.Valor03 = receitaLiquida.Valor03 - custos.Valor03;
                lucroBruto.Valor04 = receitaLiquida.Valor04 - custos.Valor04;
                lucroBruto.Valor05 = receitaLiquida.Valor05 - custos.Valor05;
                lucroBruto.Valor06 = receitaLiquida.Valor06 - custos.Valor06;
                lucroBruto.Valor07 = receitaLiquida.Valor07 - custos.Valor07;
                lucroBruto.Valor08 = receitaLiquida.Valor08 - custos.Valor08;
                lucroBruto.Valor09 = receitaLiquida.Valor09 - custos.Valor09;
                lucroBruto.Valor10 = receitaLiquida.Valor10 - custos.Valor10;
                lucroBruto.Valor11 = receitaLiquida.Valor11 - custos.Valor11;
                lucroBruto.Valor12 = receitaLiquida.Valor12 - custos.Valor12;

                calculaTotalDaVerba(lucroBruto);
            }

            var despesas = gruposDic["DESPESAS"];
            calculaTotalDoGrupo(despesas, verbasLookup[despesas.DescricaoDaConta]);
            calculaTotalDaVerba(despesas);

            // Adds costs and expenses instead of subtracting them, and no later line reads this
            // result.
            if (gruposDic.ContainsKey("TOTAL DOS CUSTOS E DESPESAS"))
            {
                var despesasECustos = gruposDic["TOTAL DOS CUSTOS E DESPESAS"];

                despesasECustos.Valor01 = custos.Valor01 + despesas.Valor01;
                despesasECustos.Valor02 = custos.Valor02 + despesas.Valor02;
                despesasECustos.Valor03 = custos.Valor03 + despesas.Valor03;
                despesasECustos.Valor04 = custos.Valor04 + despesas.Valor04;
                despesasECustos.Valor05 = custos.Valor05 + despesas.Valor05;
                despesasECustos.Valor06 = custos.Valor06 + despesas.Valor06;
                despesasECustos.Valor07 = custos.Valor07 + despesas.Valor07;
                despesasECustos.Valor08 = custos.Valor08 + despesas.Valor08;
                despesasECustos.Valor09 = custos.Valor09 + despesas.Valor09;
                despesasECustos.Valor10 = custos.Valor10 + despesas.Valor10;
                despesasECustos.Valor11 = custos.Valor11 + despesas.Valor11;
                despesasECustos.Valor12 = custos.Valor12 + despesas.Valor12;

                calculaTotalDaVerba(despesasECustos);
            }

            // Reads LUCRO BRUTO as it stands, and it was recomputed above only if RECEITA LÍQUIDA
            // was also present.
            if (gruposDic.ContainsKey("LUCRO BRUTO") && gruposDic.ContainsKey("RESULTADO OPERACIONAL"))
            {
                var resultadoOperacional = gruposDic["RESULTADO OPERACIONAL"];
                var lucroBruto = gruposDic["LUCRO BRUTO"];

                resultadoOperacional.Valor01 = lucroBruto.Valor01 - despesas.Valor01;
                resultadoOperacional.Valor02 = lucroBruto.Valor02 - despesas.Valor02;
                resultadoOperacional.Valor03 = lucroBruto.Valor03 - despesas.Valor03;
                resultadoOperacional.Valor04 = lucroBruto.Valor04 - despesas.Valor04;
                resultadoOperacional.Valor05 = lucroBruto.Valor05 - despesas.Valor05;
                resultadoOperacional.Valor06 = lucroBruto.Valor06 - despesas.Valor06;
                resultadoOperacional.Valor07 = lucroBruto.Valor07 - despesas.Valor07;
                resultadoOperacional.Valor08 = lucroBruto.Valor08 - despesas.Valor08;
                resultadoOperacional.Valor09 = lucroBruto.Valor09 - despesas.Valor09;
                resultadoOperacional.Valor10 = lucroBruto.Valor10 - despesas.Valor10;
                resultadoOperacional.Valor11 = lucroBruto.Valor11 - despesas.Valor11;
                resultadoOperacional.Valor12 = lucroBruto.Valor12 - despesas.Valor12;

                calculaTotalDaVerba(resultadoOperacional);
            }

            if (gruposDic.ContainsKey("RECEITAS NÃO OPERACIONAIS"))
            {
                var receitas = gruposDic["RECEITAS NÃO OPERACIONAIS"];
                calculaTotalDoGrupo(receitas, verbasLookup[receitas.DescricaoDaConta]);
                calculaTotalDaVerba(receitas);
            }

            if (gruposDic.ContainsKey("DESPESAS NÃO OPERACIONAIS"))
            {
                var despesas2 = gruposDic["DESPESAS NÃO OPERACIONAIS"];
                calculaTotalDoGrupo(despesas2, verbasLookup[despesas2.DescricaoDaConta]);
                calculaTotalDaVerba(despesas2);
            }

            // Needs all four headers; otherwise RESULTADO keeps its previous values.
            if (gruposDic.ContainsKey("RESULTADO OPERACIONAL")
                && gruposDic.ContainsKey("RECEITAS NÃO OPERACIONAIS") 
                && gruposDic.ContainsKey("DESPESAS NÃO OPERACIONAIS")
                && gruposDic.ContainsKey("RESULTADO"))
            {
                var resultado = gruposDic["RESULTADO"];
                var resultadoOperacional = gruposDic["RESULTADO OPERACIONAL"];

                var receitas = gruposDic["RECEITAS NÃO OPERACIONAIS"];
                var despesas2 = gruposDic["DESPESAS NÃO OPERACIONAIS"];

                resultado.Valor01 = resultadoOperacional.Valor01 + receitas.Valor01 - despesas2.Valor01;
                resultado.Valor02 = resultadoOperacional.Valor02 + receitas.Valor02 - despesas2.Valor02;
                resultado.Valor03 = resultadoOperacional.Valor03 + receitas.Valor03 - despesas2.Valor03;
                resultado.Valor04 = resultadoOperacional.Valor04 + receitas.Valor04 - despesas2.Valor04;
                resultado.Valor05 = resultadoOperacional.Valor05 + receitas.Valor05 - despesas2.Valor05;
                resultado.Valor06 = resultadoOperacional.Valor06 + receitas.Valor06 - despesas2.Valor06;
                resultado.Valor07 = resultadoOperacional.Valor07 + receitas.Valor07 - despesas2.Valor07;
                resultado.Valor08 = resultadoOperacional.Valor08 + receitas.Valor08 - despesas2.Valor08;
                resultado.Valor09 = resultadoOperacional.Valor09 + receitas.Valor09 - despesas2.Valor09;
                resultado.Valor10 = resultadoOperacional.Valor10 + receitas.Valor10 - despesas2.Valor10;
                resultado.Valor11 = resultadoOperacional.Valor11 + receitas.Valor11 - despesas2.Valor11;
                resultado.Valor12 = resultadoOperacional.Valor12 + receitas.Valor12 - despesas2.Valor12;

                calculaTotalDaVerba(resultado);
            }
        }

        /// <summary>
        /// Gathers every failed check before throwing, so one Exception carries all messages, one
        /// per line. The dates are compared as full DateTime values, day and time included. Returns
        /// normally when nothing was appended.
        /// </summary>
        public void Valida()
        {
            var sb = new StringBuilder();

            if (Titulo == null || Titulo.Trim().Length == 0)
                sb.AppendLine("Título não informado!");

            if (DataInicial > DataFinal)
                sb.AppendLine("Mês inicial superior ao mês final!");

            if (sb.Length > 0)
                throw new Exception(sb.ToString());
        }

        /// <summary>
        /// Appends to Verbas without clearing it, so a second call duplicates every header and
        /// makes the next cache build in CalculaOrcamento throw. For each group name in the chosen
        /// list it adds the header, then one row per account whose GrupoDoDRE equals that name, in
        /// the order of contas. Accounts whose group is not in the list get no row.
        /// </summary>
        public void CarregaContas(IEnumerable<ContaContabilDTO> contas)
        {
            var lookup = contas.ToLookup(c => c.GrupoDoDRE);

            // Any Abrangencia other than exactly "Por unidade de negócio", null included, selects
            // the cost-centre group list.
            var grupos = Abrangencia == "Por unidade de negócio" ?
                Constants.Constants.GruposDoDRE.GruposCompativeisComUnidadesDeNegocio :
                Constants.Constants.GruposDoDRE.GruposCompativeisComCentrosDeCustos;

            foreach (var g in grupos)
            {
                // Only DescricaoDaConta is set, leaving Grupo null and IdConta 0. CalculaOrcamento
                // relies on this to tell headers from accounts and to key gruposDic by group name.
                var item = new Verba();
                item.DescricaoDaConta = g;
                Verbas.Add(item);

                foreach (var c in lookup[g])
                {
                    // Grupo takes the header's name so that verbasLookup finds this row from the
                    // header's DescricaoDaConta. The description is prefixed with
                    // MyString.Repeat(8, " ") and ends with the reduced code in parentheses.
                    item = new Verba()
                    {
                        Grupo = g,
                        IdConta = c.Id,
                        IsContaAtiva = c.Ativa,
                        DescricaoDaConta = $"{MyString.Repeat(8, " ")}{c.Nome} ({c.CodigoReduzido})"
                    };

                    Verbas.Add(item);
                }
            }
        }

        /// <summary>
        /// Each step needs the previous one. RemoveVerbas drops rows and caches, CarregaContas
        /// rebuilds the rows, carregaValoresDoDRE fills account values by column, and
        /// CalculaOrcamento totals them and derives the other lines. Colunas must already exist,
        /// since the value step reads it.
        /// </summary>
        public void CarregaValoresDoDRE(IEnumerable<ContaContabilDTO> contas, IEnumerable<MovimentoContabilPorContaEMesDTO> movimentos)
        {
            RemoveVerbas();
            CarregaContas(contas);
            carregaValoresDoDRE(movimentos);
            CalculaOrcamento();
        }

        /// <summary>
        /// Drops inactive account rows whose stored ValorTotal is zero; headers (IdConta 0) always
        /// stay. ValorTotal is meaningful only after CalculaOrcamento. The matches are copied to a
        /// list first because removing from Verbas while enumerating it would throw.
        /// </summary>
        public void RemoveContasInativas()
        {
            var inativas = Verbas.Where(v => v.IdConta > 0 && !v.IsContaAtiva && v.ValorTotal == 0).ToList();

            foreach (var i in inativas)
            {
                Verbas.Remove(i);
            }
        }

        protected void NotifyPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Reports whether the field was replaced. EqualityComparer&lt;T&gt;.Default compares
        /// strings and decimals by value, treats two nulls as equal, and compares arrays and lists
        /// by reference.
        /// </summary>
        private static bool DefineValor<T>(ref T campo, T valor)
        {
            if (EqualityComparer<T>.Default.Equals(campo, valor))
                return false;

            campo = valor;
            return true;
        }

        /// <summary>
        /// Adds all twelve slots whatever the column count; slots past Colunas.Count are zero after
        /// carregaValoresDoDRE, so they add nothing.
        /// </summary>
        private void calculaTotalDaVerba(Verba verba)
        {
            verba.ValorTotal =
                verba.Valor01 +
                verba.Valor02 +
                verba.Valor03 +
                verba.Valor04 +
                verba.Valor05 +
                verba.Valor06 +

                verba.Valor07 +
                verba.Valor08 +
                verba.Valor09 +
                verba.Valor10 +
                verba.Valor11 +
                verba.Valor12;
        }

        /// <summary>
        /// Overwrites each monthly slot of the header with that slot's sum over verbas, and an
        /// empty sequence gives zero everywhere. ValorTotal is left alone, so each caller follows
        /// with calculaTotalDaVerba.
        /// </summary>
        private void calculaTotalDoGrupo(Verba grupo, IEnumerable<Verba> verbas)
        {
            grupo.Valor01 = verbas.Sum(d => d.Valor01);
            grupo.Valor02 = verbas.Sum(d => d.Valor02);
            grupo.Valor03 = verbas.Sum(d => d.Valor03);
            grupo.Valor04 = verbas.Sum(d => d.Valor04);
            grupo.Valor05 = verbas.Sum(d => d.Valor05);
            grupo.Valor06 = verbas.Sum(d => d.Valor06);

            grupo.Valor07 = verbas.Sum(d => d.Valor07);
            grupo.Valor08 = verbas.Sum(d => d.Valor08);
            grupo.Valor09 = verbas.Sum(d => d.Valor09);
            grupo.Valor10 = verbas.Sum(d => d.Valor10);
            grupo.Valor11 = verbas.Sum(d => d.Valor11);
            grupo.Valor12 = verbas.Sum(d => d.Valor12);
        }

        /// <summary>
        /// Fills account rows only. Slot N takes the movement for the N-th column's month, and
        /// slots with no column are set to zero. ToDictionary throws if two movements share a Hash.
        /// </summary>
        private void carregaValoresDoDRE(IEnumerable<MovimentoContabilPorContaEMesDTO> movimentos)
        {
            var movimentosDic = movimentos.ToDictionary(m => m.Hash);
            // Same list as Colunas, which must not be null here.
            var colunas = Colunas;

            foreach (var v in Verbas)
            {
                if (v.IdConta == 0)
                    continue;

                // Only the column's Mes is passed, so Coluna.Ano plays no part in the match.
                v.Valor01 = Colunas.Count >= 1 ? recuperaValor(movimentosDic, v.IdConta, colunas[0].Mes) : 0;
                v.Valor02 = Colunas.Count >= 2 ? recuperaValor(movimentosDic, v.IdConta, colunas[1].Mes) : 0;
                v.Valor03 = Colunas.Count >= 3 ? recuperaValor(movimentosDic, v.IdConta, colunas[2].Mes) : 0;
                v.Valor04 = Colunas.Count >= 4 ? recuperaValor(movimentosDic, v.IdConta, colunas[3].Mes) : 0;
                v.Valor05 = Colunas.Count >= 5 ? recuperaValor(movimentosDic, v.IdConta, colunas[4].Mes) : 0;
                v.Valor06 = Colunas.Count >= 6 ? recuperaValor(movimentosDic, v.IdConta, colunas[5].Mes) : 0;
                v.Valor07 = Colunas.Count >= 7 ? recuperaValor(movimentosDic, v.IdConta, colunas[6].Mes) : 0;
                v.Valor08 = Colunas.Count >= 8 ? recuperaValor(movimentosDic, v.IdConta, colunas[7].Mes) : 0;
                v.Valor09 = Colunas.Count >= 9 ? recuperaValor(movimentosDic, v.IdConta, colunas[8].Mes) : 0;
                v.Valor10 = Colunas.Count >= 10 ? recuperaValor(movimentosDic, v.IdConta, colunas[9].Mes) : 0;
                v.Valor11 = Colunas.Count >= 11 ? recuperaValor(movimentosDic, v.IdConta, colunas[10].Mes) : 0;
                v.Valor12 = Colunas.Count >= NumeroMaximoDeMeses ? recuperaValor(movimentosDic, v.IdConta, colunas[11].Mes) : 0;
            }
        }

        /// <summary>
        /// Builds a probe carrying only IdConta and Mes and uses its Hash as the key, so a movement
        /// is found only when its own Hash equals the probe's. A missing key yields zero, not an
        /// error.
        /// </summary>
        private decimal recuperaValor(Dictionary<string, MovimentoContabilPorContaEMesDTO> movimentosDic, int idConta, int mes)
        {
            var movimento = new MovimentoContabilPorContaEMesDTO()
            {
                IdConta = idConta,
                Mes = mes,
            };

            var hash = movimento.Hash;

            return movimentosDic.ContainsKey(hash) ? movimentosDic[hash].Valor : 0;
        }
    }
}
