/*
 * Fixed set of recipient statements, each an integer event code with its display name. The static
 * fields are gathered into one list so that Tipo can turn a code read elsewhere back into the
 * matching statement.
 */
using System.Collections.Generic;
using System.Linq;

namespace Constants.VO
{
    /// <summary>
    /// The recipient's statements on an NF-e (manifestação do destinatário), by event code.
    /// </summary>
    public class TipoDeManifestacaoDoDestinatarioVO
    {
        public static TipoDeManifestacaoDoDestinatarioVO ConfirmacaoDaOperacao = new TipoDeManifestacaoDoDestinatarioVO(210200, "Confirmação da operação");
        public static TipoDeManifestacaoDoDestinatarioVO CienciaDaEmissao = new TipoDeManifestacaoDoDestinatarioVO(210210, "Ciência da emissão");
        public static TipoDeManifestacaoDoDestinatarioVO DesconhecimentoDaOperacao = new TipoDeManifestacaoDoDestinatarioVO(210220, "Desconhecimento da operação");
        public static TipoDeManifestacaoDoDestinatarioVO OperacaoNaoRealizada = new TipoDeManifestacaoDoDestinatarioVO(210240, "Operação não realizada");

        /// <summary>
        /// Static fields initialize in textual order, so the four statements above already exist
        /// here. Declaring this list above them would fill it with nulls.
        /// </summary>
        private static readonly List<TipoDeManifestacaoDoDestinatarioVO> tipos = new List<TipoDeManifestacaoDoDestinatarioVO>
        {
            ConfirmacaoDaOperacao, CienciaDaEmissao, DesconhecimentoDaOperacao, OperacaoNaoRealizada
        };

        public int Codigo { get; }
        public string Nome { get; }

        public TipoDeManifestacaoDoDestinatarioVO(int codigo, string nome)
        {
            Codigo = codigo;
            Nome = nome;
        }

        /// <summary>
        /// The statement of the code, or null when the code is not listed.
        /// </summary>
        public static TipoDeManifestacaoDoDestinatarioVO Tipo(int codigo)
        {
            // Linear search on the code. For example, 210210 gives CienciaDaEmissao, while 210230
            // gives null. Statements made with the public constructor are not in the list and are
            // never found.
            return tipos.FirstOrDefault(t => t.Codigo == codigo);
        }
    }
}
