/*
 * Holds one flat record of plain auto-properties: numeric settings, four nullable account ids, and
 * strings for the classification and name of three accounts, with Caption exposing Nome as
 * read-only text.
 */
namespace DataTransfer.DTO
{
    /// <summary>DTO otimizado para CulturaDTO.</summary>
    public class CulturaDTO
    {
        ///<summary>Id</summary>
        public int Id { get; set; }

        ///<summary>Nome</summary>
        public string Nome { get; set; }

        ///<summary>Comercial</summary>
        public int Comercial { get; set; }

        ///<summary>Cobertura</summary>
        public int Cobertura { get; set; }

        ///<summary>Ativo</summary>
        public bool Ativo { get; set; }

        ///<summary>IdUnidadeDeMedida</summary>
        public int IdUnidadeDeMedida { get; set; }

        ///<summary>FatorDeConversaoBushelSaca</summary>
        public decimal FatorDeConversaoBushelSaca { get; set; }

        ///<summary>PesoEspecifico</summary>
        public int PesoEspecifico { get; set; }

        ///<summary>IdContaDeCulturasEmFormacao</summary>
        public int? IdContaDeCulturasEmFormacao { get; set; }

        ///<summary>IdContaCulturasEmFormacao</summary>
        public int? IdContaCulturasEmFormacao { get; set; }

        ///<summary>IdContaCmv</summary>
        public int? IdContaCmv { get; set; }

        ///<summary>IdContaDeReceita</summary>
        public int? IdContaDeReceita { get; set; }

        /// <summary>
        /// These six strings are not tied to the nullable account ids by any code here, so whoever
        /// fills the object must keep each text consistent with its id. They stay null when not
        /// assigned.
        /// </summary>
        public string ClassificacaoDaContaDeCulturasEmFormacao { get; set; }
        public string ClassificacaoDaContaDeCmv { get; set; }
        public string ClassificacaoDaContaDeReceita { get; set; }
        public string NomeDaContaDeCulturasEmFormacao { get; set; }
        public string NomeDaContaDeCmv { get; set; }
        public string NomeDaContaDeReceita { get; set; }

        /// <summary>
        /// <para>Caption.</para>
        /// </summary>
        public string Caption
        {
            // Caption has no setter or field of its own, so it always reflects the current Nome,
            // null included.
            get { return this.Nome; }
        }
    }
}
