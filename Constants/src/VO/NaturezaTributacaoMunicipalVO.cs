/*
 * Defines a fixed catalogue of municipal service-tax treatments as public static instances. Each
 * instance holds a numeric code, the owning platform's name string, a display label and a taxed
 * flag. One getter per platform gathers that platform's instances into a list for callers.
 * Equality, hashing and the == and != operators look only at Codigo, so callers that mix platforms
 * must also compare Plataforma to tell entries apart.
 */
using System.Collections.Generic;

namespace Constants.VO
{
    /// <summary>
    /// Municipal service-tax treatments, one set per NFS-e platform. Codes restart per platform: 1
    /// is "Tributação no município" for Curitiba but "Exigível" for Elotech, and Ipm starts at 0.
    /// </summary>
    public class NaturezaTributacaoMunicipalVO
    {
        /// <summary>
        /// Plataforma stores the platform's Nome string, not the platform object. Reading
        /// PlataformaNFSeVO fields here runs that type's static initialization first. Keep its
        /// static fields free of references back to this class, or they would read nulls
        /// mid-initialization.
        /// </summary>
        public static NaturezaTributacaoMunicipalVO CuritibaTributacaoNoMunicipio = new NaturezaTributacaoMunicipalVO(1, PlataformaNFSeVO.Curitiba.Nome, "1 - Tributação no município", true);
        /// <summary>
        /// Curitiba's "outside the municipality" treatment still passes true. Only Curitiba codes 1
        /// and 2 count as taxed; codes 3 to 6 do not.
        /// </summary>
        public static NaturezaTributacaoMunicipalVO CuritibaTributacaoForaDoMunicipio = new NaturezaTributacaoMunicipalVO(2, PlataformaNFSeVO.Curitiba.Nome, "2 - Tributação fora do município", true);
        public static NaturezaTributacaoMunicipalVO CuritibaIsencao = new NaturezaTributacaoMunicipalVO(3, PlataformaNFSeVO.Curitiba.Nome, "3 - Isenção", false);
        public static NaturezaTributacaoMunicipalVO CuritibaImune = new NaturezaTributacaoMunicipalVO(4, PlataformaNFSeVO.Curitiba.Nome, "4 - Imune", false);
        public static NaturezaTributacaoMunicipalVO CuritibaSuspensaDecisaoJudicial = new NaturezaTributacaoMunicipalVO(5, PlataformaNFSeVO.Curitiba.Nome, "5 - Suspensa por decisão judicial", false);
        public static NaturezaTributacaoMunicipalVO CuritibaSuspensaProcedimentoAdm = new NaturezaTributacaoMunicipalVO(6, PlataformaNFSeVO.Curitiba.Nome, "6 - Suspensa por procedimento administrativo", false);
        /// <summary>
        /// The last argument sets IsTributada per platform, not per label. "Exportação" is true for
        /// Elotech, Sonner and BethaSistemas but false for Nacional.
        /// </summary>
        public static NaturezaTributacaoMunicipalVO ElotechExigivel = new NaturezaTributacaoMunicipalVO(1, PlataformaNFSeVO.Elotech.Nome, "1 - Exigível", true);
        /// <summary>
        /// Elotech marks codes 1 and 4 as taxed. Codes 2, 3, 5, 6 and 7 pass false.
        /// </summary>
        public static NaturezaTributacaoMunicipalVO ElotechNaoIncidencia = new NaturezaTributacaoMunicipalVO(2, PlataformaNFSeVO.Elotech.Nome, "2 - Não incidência", false);
        public static NaturezaTributacaoMunicipalVO ElotechIsencao = new NaturezaTributacaoMunicipalVO(3, PlataformaNFSeVO.Elotech.Nome, "3 - Isenção", false);
        public static NaturezaTributacaoMunicipalVO ElotechExportacao = new NaturezaTributacaoMunicipalVO(4, PlataformaNFSeVO.Elotech.Nome, "4 - Exportação", true);
        public static NaturezaTributacaoMunicipalVO ElotechImunidade = new NaturezaTributacaoMunicipalVO(5, PlataformaNFSeVO.Elotech.Nome, "5 - Imunidade", false);
        public static NaturezaTributacaoMunicipalVO ElotechSuspensaDecisaoJudicial = new NaturezaTributacaoMunicipalVO(6, PlataformaNFSeVO.Elotech.Nome, "6 - Exigibilidade suspensa por decisão judicial", false);
        public static NaturezaTributacaoMunicipalVO ElotechSuspensaProcessoAdm = new NaturezaTributacaoMunicipalVO(7, PlataformaNFSeVO.Elotech.Nome, "7 - Exigibilidade suspensa por processo administrativo", false);
        /// <summary>
        /// Ipm codes run from 0 to 15 and then jump to 99.
        /// </summary>
        public static NaturezaTributacaoMunicipalVO IpmTributadaIntegralmente = new NaturezaTributacaoMunicipalVO(0, PlataformaNFSeVO.Ipm.Nome, "0 - Tributada integralmente", true);
        /// <summary>
        /// Ipm codes 0 to 5 are the "Tributada" variants, all passed as true. Code 0 appears on no
        /// other platform, so this entry equals no other predefined instance.
        /// </summary>
        public static NaturezaTributacaoMunicipalVO IpmTributadaIntegralmenteIssRetidoNaFonte = new NaturezaTributacaoMunicipalVO(1, PlataformaNFSeVO.Ipm.Nome, "1 - Tributada integralmente com ISS retido na fonte", true);
        public static NaturezaTributacaoMunicipalVO IpmTributadaIntegralmenteSujeitaST = new NaturezaTributacaoMunicipalVO(2, PlataformaNFSeVO.Ipm.Nome, "2 - Tributada integralmente e sujeita a substituição tributária", true);
        public static NaturezaTributacaoMunicipalVO IpmTributadaReducaoBC = new NaturezaTributacaoMunicipalVO(3, PlataformaNFSeVO.Ipm.Nome, "3 - Tributada com redução na base de cálculo", true);
        public static NaturezaTributacaoMunicipalVO IpmTributadaReducaoBCIssRetidoNaFonte = new NaturezaTributacaoMunicipalVO(4, PlataformaNFSeVO.Ipm.Nome, "4 - Tributada com redução na base de cálculo com ISS retido na fonte", true);
        public static NaturezaTributacaoMunicipalVO IpmTributadaReducaoBCSujeitaST = new NaturezaTributacaoMunicipalVO(5, PlataformaNFSeVO.Ipm.Nome, "5 - Tributada com redução na base de cálculo e sujeita à substituição tributária", true);
        /// <summary>
        /// Isenta and Imune are the only Ipm entries created with false.
        /// </summary>
        public static NaturezaTributacaoMunicipalVO IpmIsenta = new NaturezaTributacaoMunicipalVO(6, PlataformaNFSeVO.Ipm.Nome, "6 - Isenta", false);
        public static NaturezaTributacaoMunicipalVO IpmImune = new NaturezaTributacaoMunicipalVO(7, PlataformaNFSeVO.Ipm.Nome, "7 - Imune", false);
        /// <summary>
        /// Codes 8 through 15 carry "Não tributada" labels but pass true. Any filter on IsTributada
        /// treats them as taxed.
        /// </summary>
        public static NaturezaTributacaoMunicipalVO IpmNaoTributadaRegimeFixo = new NaturezaTributacaoMunicipalVO(8, PlataformaNFSeVO.Ipm.Nome, "8 - Não tributada - ISS regime fixo", true);
        public static NaturezaTributacaoMunicipalVO IpmNaoTributadaRegimeEstimativa = new NaturezaTributacaoMunicipalVO(9, PlataformaNFSeVO.Ipm.Nome, "9 - Não tributada - ISS regime estimativa", true);
        public static NaturezaTributacaoMunicipalVO IpmNaoTributadaConstrucaoCivil = new NaturezaTributacaoMunicipalVO(10, PlataformaNFSeVO.Ipm.Nome, "10 - Não tributada - ISS construção civil recolhido antecipadamente", true);
        public static NaturezaTributacaoMunicipalVO IpmNaoTributadaNotaAvulsa = new NaturezaTributacaoMunicipalVO(11, PlataformaNFSeVO.Ipm.Nome, "11 - Não tributada - ISS recolhido por nota avulsa", true);
        public static NaturezaTributacaoMunicipalVO IpmNaoTributadaPrestadorEstabelecidoMunicipio = new NaturezaTributacaoMunicipalVO(12, PlataformaNFSeVO.Ipm.Nome, "12 - Não tributada - Prestador estabelecido no município", true);
        public static NaturezaTributacaoMunicipalVO IpmNaoTributadaRecolhimentoForaDoMunicipio = new NaturezaTributacaoMunicipalVO(13, PlataformaNFSeVO.Ipm.Nome, "13 - Não tributada - Recolhimento efetuado pelo prestador fora do município", true);
        public static NaturezaTributacaoMunicipalVO IpmNaoTributada = new NaturezaTributacaoMunicipalVO(14, PlataformaNFSeVO.Ipm.Nome, "14 - Não tributada", true);
        public static NaturezaTributacaoMunicipalVO IpmNaoTributadaAtoCooperado = new NaturezaTributacaoMunicipalVO(15, PlataformaNFSeVO.Ipm.Nome, "15 - Não tributada - Ato cooperado", true);
        /// <summary>
        /// Code 99 is used by this entry alone, so no other predefined instance equals it.
        /// </summary>
        public static NaturezaTributacaoMunicipalVO IpmProdutosDocumentoFiscalConjugado = new NaturezaTributacaoMunicipalVO(99, PlataformaNFSeVO.Ipm.Nome, "99 - Produtos documento fiscal conjugado", true);
        /// <summary>
        /// Sonner repeats Elotech's codes, labels and flags exactly. Because equality uses only the
        /// code, SonnerExportacao == ElotechExportacao is true.
        /// </summary>
        public static NaturezaTributacaoMunicipalVO SonnerExigivel = new NaturezaTributacaoMunicipalVO(1, PlataformaNFSeVO.Sonner.Nome, "1 - Exigível", true);
        public static NaturezaTributacaoMunicipalVO SonnerNaoIncidencia = new NaturezaTributacaoMunicipalVO(2, PlataformaNFSeVO.Sonner.Nome, "2 - Não incidência", false);
        public static NaturezaTributacaoMunicipalVO SonnerIsencao = new NaturezaTributacaoMunicipalVO(3, PlataformaNFSeVO.Sonner.Nome, "3 - Isenção", false);
        public static NaturezaTributacaoMunicipalVO SonnerExportacao = new NaturezaTributacaoMunicipalVO(4, PlataformaNFSeVO.Sonner.Nome, "4 - Exportação", true);
        public static NaturezaTributacaoMunicipalVO SonnerImunidade = new NaturezaTributacaoMunicipalVO(5, PlataformaNFSeVO.Sonner.Nome, "5 - Imunidade", false);
        public static NaturezaTributacaoMunicipalVO SonnerSuspensaDecisaoJudicial = new NaturezaTributacaoMunicipalVO(6, PlataformaNFSeVO.Sonner.Nome, "6 - Exigibilidade suspensa por decisão judicial", false);
        public static NaturezaTributacaoMunicipalVO SonnerSuspensaProcessoAdm = new NaturezaTributacaoMunicipalVO(7, PlataformaNFSeVO.Sonner.Nome, "7 - Exigibilidade suspensa por processo administrativo", false);
        /// <summary>
        /// BethaSistemas mirrors the same seven codes, labels and flags as Elotech and Sonner.
        /// </summary>
        public static NaturezaTributacaoMunicipalVO BethaSistemasExigivel = new NaturezaTributacaoMunicipalVO(1, PlataformaNFSeVO.BethaSistemas.Nome, "1 - Exigível", true);
        public static NaturezaTributacaoMunicipalVO BethaSistemasNaoIncidencia = new NaturezaTributacaoMunicipalVO(2, PlataformaNFSeVO.BethaSistemas.Nome, "2 - Não incidência", false);
        public static NaturezaTributacaoMunicipalVO BethaSistemasIsencao = new NaturezaTributacaoMunicipalVO(3, PlataformaNFSeVO.BethaSistemas.Nome, "3 - Isenção", false);
        public static NaturezaTributacaoMunicipalVO BethaSistemasExportacao = new NaturezaTributacaoMunicipalVO(4, PlataformaNFSeVO.BethaSistemas.Nome, "4 - Exportação", true);
        public static NaturezaTributacaoMunicipalVO BethaSistemasImunidade = new NaturezaTributacaoMunicipalVO(5, PlataformaNFSeVO.BethaSistemas.Nome, "5 - Imunidade", false);
        public static NaturezaTributacaoMunicipalVO BethaSistemasSuspensaDecisaoJudicial = new NaturezaTributacaoMunicipalVO(6, PlataformaNFSeVO.BethaSistemas.Nome, "6 - Exigibilidade suspensa por decisão judicial", false);
        public static NaturezaTributacaoMunicipalVO BethaSistemasSuspensaProcessoAdm = new NaturezaTributacaoMunicipalVO(7, PlataformaNFSeVO.BethaSistemas.Nome, "7 - Exigibilidade suspensa por processo administrativo", false);
        /// <summary>
        /// Nacional has only four codes, 1 to 4, and only code 1 is passed as taxed.
        /// </summary>
        public static NaturezaTributacaoMunicipalVO NacionalOperacaoTributavel = new NaturezaTributacaoMunicipalVO(1, PlataformaNFSeVO.Nacional.Nome, "1 - Operação tributável", true);
        public static NaturezaTributacaoMunicipalVO NacionalOperacaoImunidade = new NaturezaTributacaoMunicipalVO(2, PlataformaNFSeVO.Nacional.Nome, "2 - Imunidade", false);
        /// <summary>
        /// Exportação is code 3 here but code 4 on Elotech, Sonner and BethaSistemas. Under
        /// code-only equality, NacionalOperacaoExportacao == ElotechIsencao is true.
        /// </summary>
        public static NaturezaTributacaoMunicipalVO NacionalOperacaoExportacao = new NaturezaTributacaoMunicipalVO(3, PlataformaNFSeVO.Nacional.Nome, "3 - Exportação de serviço", false);
        /// <summary>
        /// Code 4 here is Não incidência with false. It compares equal to the code-4 Exportação
        /// entries of the other platforms, even though those pass true.
        /// </summary>
        public static NaturezaTributacaoMunicipalVO NacionalOperacaoNaoIncidencia = new NaturezaTributacaoMunicipalVO(4, PlataformaNFSeVO.Nacional.Nome, "4 - Não incidência", false);
        /// <summary>
        /// Each getter builds a new list on every access, so callers may modify the result without
        /// affecting anyone else. Because the lists are built at call time, after every field above
        /// is initialized, their position in the file does not matter.
        /// </summary>
        public static List<NaturezaTributacaoMunicipalVO> NaturezasCuritiba { get => new List<NaturezaTributacaoMunicipalVO>()
        {
            CuritibaTributacaoNoMunicipio,
            CuritibaTributacaoForaDoMunicipio,
            CuritibaIsencao,
            CuritibaImune,
            CuritibaSuspensaDecisaoJudicial,
            CuritibaSuspensaProcedimentoAdm
        }; }
        /// <summary>
        /// Seven entries in code order, 1 to 7.
        /// </summary>
        public static List<NaturezaTributacaoMunicipalVO> NaturezasElotech { get => new List<NaturezaTributacaoMunicipalVO>()
        {
            ElotechExigivel,
            ElotechNaoIncidencia,
            ElotechIsencao,
            ElotechExportacao,
            ElotechImunidade,
            ElotechSuspensaDecisaoJudicial,
            ElotechSuspensaProcessoAdm
        }; }
        /// <summary>
        /// Seventeen entries: codes 0 to 15 in order, then 99 last.
        /// </summary>
        public static List<NaturezaTributacaoMunicipalVO> NaturezasIpm { get => new List<NaturezaTributacaoMunicipalVO>()
        {
            IpmTributadaIntegralmente,
            IpmTributadaIntegralmenteIssRetidoNaFonte,
            IpmTributadaIntegralmenteSujeitaST,
            IpmTributadaReducaoBC,
            IpmTributadaReducaoBCIssRetidoNaFonte,
            IpmTributadaReducaoBCSujeitaST,
            IpmIsenta,
            IpmImune,
            IpmNaoTributadaRegimeFixo,
            IpmNaoTributadaRegimeEstimativa,
            IpmNaoTributadaConstrucaoCivil,
            IpmNaoTributadaNotaAvulsa,
            IpmNaoTributadaPrestadorEstabelecidoMunicipio,
            IpmNaoTributadaRecolhimentoForaDoMunicipio,
            IpmNaoTributada,
            IpmNaoTributadaAtoCooperado,
            IpmProdutosDocumentoFiscalConjugado
        }; }
        /// <summary>
        /// Seven entries, codes 1 to 7. They are equal element by element to NaturezasElotech,
        /// because equality ignores Plataforma.
        /// </summary>
        public static List<NaturezaTributacaoMunicipalVO> NaturezasSonner { get => new List<NaturezaTributacaoMunicipalVO>()
        {
            SonnerExigivel,
            SonnerNaoIncidencia,
            SonnerIsencao,
            SonnerExportacao,
            SonnerImunidade,
            SonnerSuspensaDecisaoJudicial,
            SonnerSuspensaProcessoAdm
        }; }
        /// <summary>
        /// Seven entries, codes 1 to 7, with the same flags as the Elotech and Sonner lists.
        /// </summary>
        public static List<NaturezaTributacaoMunicipalVO> NaturezasBethaSistemas { get => new List<NaturezaTributacaoMunicipalVO>()
        {
            BethaSistemasExigivel,
            BethaSistemasNaoIncidencia,
            BethaSistemasIsencao,
            BethaSistemasExportacao,
            BethaSistemasImunidade,
            BethaSistemasSuspensaDecisaoJudicial,
            BethaSistemasSuspensaProcessoAdm
        }; }
        /// <summary>
        /// Four entries, codes 1 to 4, of which only the first has IsTributada true.
        /// </summary>
        public static List<NaturezaTributacaoMunicipalVO> NaturezasNacional { get => new List<NaturezaTributacaoMunicipalVO>()
        {
            NacionalOperacaoTributavel,
            NacionalOperacaoImunidade,
            NacionalOperacaoExportacao,
            NacionalOperacaoNaoIncidencia
        }; }
        /// <summary>
        /// Codigo alone is not unique across platforms. Pair it with Plataforma to identify a
        /// single entry.
        /// </summary>
        public int Codigo { get; set; }

        /// <summary>
        /// A plain string that nothing in this class reads back. To select one platform's entry,
        /// compare it with PlataformaNFSeVO.&lt;platform&gt;.Nome together with Codigo.
        /// </summary>
        public string Plataforma { get; set; }

        /// <summary>
        /// Every predefined label begins with its own code and " - ", for example "99 - Produtos
        /// documento fiscal conjugado". Nothing here parses that prefix back into Codigo.
        /// </summary>
        public string Nome { get; set; }

        /// <summary>
        /// Stored exactly as passed in. Nothing here derives it from Codigo or Nome.
        /// </summary>
        public bool IsTributada { get; set; }

        /// <summary>
        /// Leaves Codigo at 0, Plataforma and Nome null, and IsTributada false. Because equality is
        /// by code, such an instance equals IpmTributadaIntegralmente.
        /// </summary>
        public NaturezaTributacaoMunicipalVO() {  }

        /// <summary>
        /// Public, unlike the other option classes, so instances outside the predefined set can be
        /// created.
        /// </summary>
        public NaturezaTributacaoMunicipalVO(int codigo, string plataforma, string nome, bool isTributada)
        {
            // No argument is checked, so any int, including negative or duplicate codes, and null
            // strings are stored as given.
            Codigo = codigo;
            Plataforma = plataforma;
            Nome = nome;
            IsTributada = isTributada;
        }

        /// <summary>
        /// Equality and hashing use Codigo only and ignore Plataforma and Nome. For example,
        /// ElotechExigivel equals SonnerExigivel and CuritibaTributacaoNoMunicipio. A HashSet or
        /// Distinct over natures from several platforms therefore keeps one entry per code.
        /// </summary>
        public override bool Equals(object obj)
        {
            // obj is typed object, so this is a reference comparison, not a recursive call to
            // operator ==.
            if (this == obj)
                return true;

            // A null argument or an object of an unrelated type yields null here, and Equals then
            // returns false.
            var other = obj as NaturezaTributacaoMunicipalVO;
            // The "is null" pattern does not call the overloaded == operator. This avoids a loop
            // through operator ==, then object.Equals, then this method.
            if (other is null)
                return false;

            // For example, CuritibaIsencao (3) and NacionalOperacaoExportacao (3) compare equal,
            // while ElotechExigivel (1) and ElotechNaoIncidencia (2) do not.
            return Codigo == other.Codigo;
        }

        /// <summary>
        /// Hashing the same field Equals compares keeps equal instances in one bucket. An int
        /// hashes to its own value, so every code-1 entry hashes to 1.
        /// </summary>
        public override int GetHashCode() => Codigo.GetHashCode();

        /// <summary>
        /// object.Equals makes two nulls equal and null versus an instance unequal.
        /// </summary>
        public static bool operator ==(NaturezaTributacaoMunicipalVO left, NaturezaTributacaoMunicipalVO right) => Equals(left, right);

        /// <summary>
        /// The exact negation of ==. A null compared with an instance gives true, and two nulls
        /// give false.
        /// </summary>
        public static bool operator !=(NaturezaTributacaoMunicipalVO left, NaturezaTributacaoMunicipalVO right) => !Equals(left, right);
    }
}
