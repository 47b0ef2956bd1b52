namespace Domain.Vendas
{
    using System.CodeDom.Compiler;
    using System.Data.Linq;
    using System.Collections.Generic;

    public partial class CTeBO
    {
        /// <summary>
        /// Informações dos Documentos Transportados Pelo CT-e.
        /// </summary>
        public class DocumentosBO : BasicBO
        {
            #region Propriedades de NFs

            /// <summary>
            /// Informações das notas fiscais.
            /// </summary>
            public List<NFBO> NFs { get; } = new List<NFBO>();

            #endregion

            #region Propriedades de NFes

            /// <summary>
            /// Informações das notas fiscais eletrônicas.
            /// </summary>
            public List<NFeBO> NFes { get; } = new List<NFeBO>();

            #endregion
        }
    }
}
