using Infra;
using Infra.TypeExtension;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace DataTransfer.DTO
{
    /// <summary>
    /// Usada para reportar os tributos sobre a folha gerados ao longo dos meses.
    /// </summary>
    [DataContract]
    [PropertyChanged.AddINotifyPropertyChangedInterface]
    public class ArvoreDeTributosSobreFolhaDTO
    {
        #region Data properties:

        /// <summary>
        /// A árvore de registros de tributos sobre a folha que deu origem a esse relatório.
        /// </summary>
        [DataMember]
        public List<NodeEmpresa> Empresas { get; set; }

        #endregion

        #region Classe(s) interna(s):

        /// <summary>
        /// Compõe a árvore de tributos sobre a folha.
        /// </summary>
        public class NodeEmpresa
        {
            /// <summary>
            /// O id dessa empresa.
            /// </summary>
            public int IdEmpresa { get; set; }

            /// <summary>
            /// O nome dessa empresa.
            /// </summary>
            public string NomeDaEmpresa { get; set; }

            /// <summary>
            /// Os subNodesAno.
            /// </summary>
            public List<NodeAno> Anos { get; set; }
        }

        /// <summary>
        /// A year node under a company. Like NodeEmpresa, it has no DataContract attribute, so the
        /// serializer takes every public read/write property; a property added here is transferred
        /// without needing a DataMember.
        /// </summary>
        public class NodeAno
        {
            /// <summary>
            /// O ano em questão.
            /// </summary>
            public int Ano { get; set; }
        }

        #endregion
    }
}
