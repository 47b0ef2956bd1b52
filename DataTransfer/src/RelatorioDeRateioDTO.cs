/*
 * Moves the descriptive data of Empresa, CentroDeCusto and Conta between each Item and three
 * id-keyed dictionaries. Normaliza collects the name fields carried on every Item into Empresas,
 * CentrosDeCustos and Contas, and Denormaliza copies them back onto each Item from those
 * dictionaries. Item marks those name fields IgnoreDataMember, so only the ids and the three
 * amounts travel with each Item, and the dictionaries must supply the rest. Normaliza therefore
 * has to run while the Item fields are filled, and Denormaliza needs dictionaries that hold every
 * id the Itens reference.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace DataTransfer.DTO
{
    public class RelatorioDeRateioDTO : DTOBase
    {
        #region Properties

        public List<Item> Itens { get; set; }

        public Dictionary<int, Empresa> Empresas { get; set; }

        public Dictionary<int, CentroDeCusto> CentrosDeCustos { get; set; }

        public Dictionary<int, Conta> Contas { get; set; }

        #endregion

        /// <summary>
        /// Each call rebuilds all three dictionaries from Itens and replaces any earlier ones; the
        /// order of the three calls does not matter because each reads only Itens.
        /// </summary>
        public void Normaliza()
        {
            normalizaEmpresas();
            normalizaCentrosDeCustos();
            normalizaContas();
        }

        /// <summary>
        /// Looks up each id in its dictionary; an id missing from a dictionary makes the indexer
        /// throw KeyNotFoundException, and a null Itens or dictionary throws
        /// NullReferenceException.
        /// </summary>
        public void Denormaliza()
        {
            foreach (var item in Itens)
            {
                item.NomeDaEmpresa = Empresas[item.IdEmpresa].Nome;

                item.NomeDoCentroDeCusto = CentrosDeCustos[item.IdCentroDeCusto].Nome;
                // IdUnidadeDeNegocio comes from the CentroDeCusto entry, so the item's own value
                // is overwritten.
                item.IdUnidadeDeNegocio = CentrosDeCustos[item.IdCentroDeCusto].IdUnidadeDeNegocio;

                item.CodigoReduzidoDaConta = Contas[item.IdConta].CodigoReduzido;
                item.NomeDaConta = Contas[item.IdConta].Nome;
                item.ClassificacaoDaConta = Contas[item.IdConta].Classificacao;
            }
        }

        private void normalizaEmpresas()
        {
            // Groups by id and name together, so one id with two different names yields two
            // groups, and ToDictionary then throws ArgumentException on the repeated key. Example:
            // items (1,"A"), (1,"A"), (2,"B") give two entries.
            var empresas = Itens.GroupBy(item => new { item.IdEmpresa, item.NomeDaEmpresa })
                                .Select(grupo => new Empresa { Id = grupo.Key.IdEmpresa, Nome = grupo.Key.NomeDaEmpresa });

            Empresas = empresas.ToDictionary(c => c.Id);
        }

        private void normalizaCentrosDeCustos()
        {
            // The key includes IdUnidadeDeNegocio, so a given IdCentroDeCusto must carry the same
            // unit and name on every item, or the duplicate-key rule above applies.
            var centrosDeCustos = Itens.GroupBy(item => new { item.IdCentroDeCusto, item.IdUnidadeDeNegocio, item.NomeDoCentroDeCusto })
                                       .Select(grupo => new CentroDeCusto { Id = grupo.Key.IdCentroDeCusto, IdUnidadeDeNegocio = grupo.Key.IdUnidadeDeNegocio, Nome = grupo.Key.NomeDoCentroDeCusto });
                                       
            CentrosDeCustos = centrosDeCustos.ToDictionary(c => c.Id);
        }

        private void normalizaContas()
        {
            // All four account fields must match for a given IdConta across items; any difference
            // produces a second group with the same Id.
            var contas = Itens.GroupBy(item => new { item.IdConta, item.CodigoReduzidoDaConta, item.NomeDaConta, item.ClassificacaoDaConta })
                              .Select(grupo => new Conta { Id = grupo.Key.IdConta, CodigoReduzido = grupo.Key.CodigoReduzidoDaConta, Nome = grupo.Key.NomeDaConta, Classificacao = grupo.Key.ClassificacaoDaConta });

            Contas = contas.ToDictionary(c => c.Id);
        }

        #region Classes

        #region Item

        [DataContract(Name = "DC193", Namespace = "")]
        public class Item
        {
            [DataMember(Name = "A")]
            public int IdEmpresa { get; set; }

            [DataMember(Name = "B")]
            public int IdCentroDeCusto { get; set; }

            [DataMember(Name = "C")]
            public int IdConta { get; set; }

            [DataMember(Name = "D")]
            public decimal Debitos { get; set; }

            [DataMember(Name = "E")]
            public decimal CreditosDeRateio { get; set; }

            [DataMember(Name = "F")]
            public decimal OutrosCreditos { get; set; }

            [IgnoreDataMember]
            public string ClassificacaoDaConta { get; set; }

            [IgnoreDataMember]
            public int CodigoReduzidoDaConta { get; set; }

            [IgnoreDataMember]
            public string NomeDaConta { get; set; }

            [IgnoreDataMember]
            public string NomeDaEmpresa { get; set; }

            [IgnoreDataMember]
            public string NomeDoCentroDeCusto { get; set; }

            [IgnoreDataMember]
            public int? IdUnidadeDeNegocio { get; set; }

            /// <summary>
            /// Computed on each read and not marked DataMember, so it is not serialized. Example:
            /// Debitos 100, CreditosDeRateio 30, OutrosCreditos 20 gives 50.
            /// </summary>
            public decimal SaldoARatear
            {
                get
                {
                    return Debitos - CreditosDeRateio - OutrosCreditos;
                }
            }
        }

        #endregion

        #region Empresa

        [DataContract(Name = "DC193a", Namespace = "")]
        public class Empresa
        {
            [DataMember(Name = "A")]
            public int Id { get; set; }

            [DataMember(Name = "B")]
            public string Nome { get; set; }
        }

        #endregion

        #region CentroDeCusto

        [DataContract(Name = "DC193b", Namespace = "")]
        public class CentroDeCusto
        {
            [DataMember(Name = "A")]
            public int Id { get; set; }

            [DataMember(Name = "B")]
            public string Nome { get; set; }

            [DataMember(Name = "C")]
            public int? IdUnidadeDeNegocio { get; set; }
        }

        #endregion

        #region Conta

        [DataContract(Name = "DC193c", Namespace = "")]
        public class Conta
        {
            [DataMember(Name = "A")]
            public int Id { get; set; }

            [DataMember(Name = "B")]
            public int CodigoReduzido { get; set; }

            [DataMember(Name = "C")]
            public string Nome { get; set; }

            [DataMember(Name = "D")]
            public string Classificacao { get; set; }
        }

        #endregion

        #endregion
    }
}
