/*
 * Holds the rows of a sales report and lookup tables that map ids to the names and documents of
 * companies, clients, contracts, business units and units of measure. Normaliza builds each table
 * by grouping the rows on an id together with its descriptive fields. Denormaliza copies those
 * descriptive values back onto every row by id. The descriptive row fields are excluded from the
 * Item data contract, so rows carry only ids while names live once in the tables. Normaliza needs
 * rows whose descriptive fields are filled; Denormaliza needs Itens plus every dictionary to hold
 * each referenced id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace DataTransfer.DTO
{
    public class RelatorioDeVendasDTO
    {
        /// <summary>
        /// EmitDefaultValue = false leaves out null references, null nullables, zero ints and
        /// default DateTime values, so a company or client id of 0 is simply absent from the output
        /// and reads back as 0.
        /// </summary>
        [DataContract(Name = "DC134", Namespace = "")]
        public class Item
        {
            /// <summary>
            /// Backing fields let the setters below force the Kind of every stored date.
            /// </summary>
            private DateTime dataDeEmissao;
            private DateTime dataDeVencimento;

            [DataMember(Name = "A", EmitDefaultValue = false)]
            public DateTime DataDeEmissao
            {
                get { return dataDeEmissao; }
                // SpecifyKind only relabels the value and does not shift it: a Local 10:00 stays
                // 10:00 but is now marked Utc. The data member sits on the property, so dates read
                // back by the serializer also pass through this setter.
                set { dataDeEmissao = DateTime.SpecifyKind(value, DateTimeKind.Utc); }
            }
            [DataMember(Name = "B", EmitDefaultValue = false)]
            public string NumeroDaNotaFiscalDeSaida { get; set; } = null;
            [DataMember(Name = "C", EmitDefaultValue = false)]
            public string NumeroDaNotaFiscalDeEntrada { get; set; } = null;
            [DataMember(Name = "D", EmitDefaultValue = false)]
            public string NumeroDoRomaneioDeSaida { get; set; } = null;
            [DataMember(Name = "E", EmitDefaultValue = false)]
            public string NumeroDoRomaneioDeEntrada { get; set; } = null;
            [DataMember(Name = "F", EmitDefaultValue = false)]
            public int? IdFatura { get; set; } = null;
            /// <summary>
            /// Same Utc relabelling as DataDeEmissao, with its own backing field.
            /// </summary>
            [DataMember(Name = "G", EmitDefaultValue = false)]
            public DateTime DataDeVencimento
            {
                get { return dataDeVencimento; }
                set { dataDeVencimento = DateTime.SpecifyKind(value, DateTimeKind.Utc); }
            }
            [DataMember(Name = "H", EmitDefaultValue = false)]
            public decimal? QuantidadeSaida { get; set; } = null;
            [DataMember(Name = "I", EmitDefaultValue = false)]
            public decimal? QuantidadeConfirmada { get; set; } = null;
            [DataMember(Name = "J", EmitDefaultValue = false)]
            public int? NumeroDeVolumesSaida { get; set; } = null;
            [DataMember(Name = "K", EmitDefaultValue = false)]
            public int? NumeroDeVolumesConfirmados { get; set; } = null;
            [DataMember(Name = "L", EmitDefaultValue = false)]
            public decimal? PesoLiquidoSaida { get; set; } = null;
            [DataMember(Name = "M", EmitDefaultValue = false)]
            public decimal? PesoLiquidoConfirmado { get; set; } = null;
            [DataMember(Name = "N", EmitDefaultValue = false)]
            public decimal? ValorTotalSaida { get; set; } = null;
            [DataMember(Name = "O", EmitDefaultValue = false)]
            public decimal? ValorTotalConfirmado { get; set; } = null;
            [DataMember(Name = "P", EmitDefaultValue = false)]
            public decimal? ValorDescontoNota { get; set; } = null;
            [DataMember(Name = "Q", EmitDefaultValue = false)]
            public decimal? ValorAcrescimosSaida { get; set; } = null;
            [DataMember(Name = "R", EmitDefaultValue = false)]
            public decimal? ValorDescontoFatura { get; set; } = null;
            [DataMember(Name = "S", EmitDefaultValue = false)]
            public decimal? ValorRetencoes { get; set; } = null;
            [DataMember(Name = "T", EmitDefaultValue = false)]
            public decimal? ValorDoFrete { get; set; } = null;
            [DataMember(Name = "U", EmitDefaultValue = false)]
            public decimal? ValorRecebido { get; set; } = null;
            [DataMember(Name = "V", EmitDefaultValue = false)]
            public string NaturezaDaOperacao { get; set; } = null;
            [DataMember(Name = "W", EmitDefaultValue = false)]
            public string PadraoDeFaturamento { get; set; } = null;
            [DataMember(Name = "X", EmitDefaultValue = false)]
            public string Discriminacao { get; set; } = null;
            /// <summary>
            /// Not nullable, so Denormaliza always looks it up in Empresas; the table must contain
            /// this id.
            /// </summary>
            [DataMember(Name = "Y", EmitDefaultValue = false)]
            public int IdEmpresa { get; set; } = 0;
            /// <summary>
            /// Likewise always looked up, here in Clientes, three times per row.
            /// </summary>
            [DataMember(Name = "Z", EmitDefaultValue = false)]
            public int IdCliente { get; set; } = 0;
            /// <summary>
            /// Null here means the row has no contract; Normaliza skips such rows and Denormaliza
            /// leaves NumeroDoContrato null for them.
            /// </summary>
            [DataMember(Name = "a", EmitDefaultValue = false)]
            public int? IdContrato { get; set; } = null;
            [DataMember(Name = "b", EmitDefaultValue = false)]
            public int? IdUnidadeDeNegocio { get; set; } = null;
            [DataMember(Name = "c", EmitDefaultValue = false)]
            public int? IdUnidadeDeMedida { get; set; } = null;
            [DataMember(Name = "d", EmitDefaultValue = false)]
            public string NumeroDoPedido { get; set; } = null;

            /// <summary>
            /// The ignored fields below are not serialized; Normaliza reads them to build the
            /// tables and Denormaliza writes them from the tables.
            /// </summary>
            [IgnoreDataMember]
            public string NomeDaEmpresa { get; set; } = null;
            [IgnoreDataMember]
            public string NomeDoCliente { get; set; } = null;
            [IgnoreDataMember]
            public string CnpjDoCliente { get; set; } = null;
            [IgnoreDataMember]
            public string CpfDoCliente { get; set; } = null;
            [IgnoreDataMember]
            public string NumeroDoContrato { get; set; } = null;
            [IgnoreDataMember]
            public string NomeDaUnidadeDeNegocio { get; set; } = null;
            [IgnoreDataMember]
            public string AbreviaturaDaUnidadeDeMedida { get; set; } = null;
        }

        /// <summary>
        /// The lookup contracts below reuse the short member names A, B and so on; each type has
        /// its own contract name, so the names do not clash.
        /// </summary>
        [DataContract(Name = "DC134a", Namespace = "")]
        public class Empresa
        {
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Id { get; set; }
            [DataMember(Name = "B", EmitDefaultValue = false)]
            public string Nome { get; set; }
        }
        [DataContract(Name = "DC134b", Namespace = "")]
        public class Cliente
        {
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Id { get; set; }
            [DataMember(Name = "B", EmitDefaultValue = false)]
            public string Nome { get; set; }
            [DataMember(Name = "C", EmitDefaultValue = false)]
            public string Cnpj { get; set; }
            [DataMember(Name = "D", EmitDefaultValue = false)]
            public string Cpf { get; set; }

        }
        [DataContract(Name = "DC134c", Namespace = "")]
        public class Contrato
        {
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Id { get; set; }
            [DataMember(Name = "B", EmitDefaultValue = false)]
            public string Numero { get; set; }
        }
        [DataContract(Name = "DC134d", Namespace = "")]
        public class UnidadeDeNegocio
        {
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Id { get; set; }
            [DataMember(Name = "B", EmitDefaultValue = false)]
            public string Nome { get; set; }
        }
        [DataContract(Name = "DC134e", Namespace = "")]
        public class UnidadeDeMedida
        {
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Id { get; set; }
            [DataMember(Name = "B", EmitDefaultValue = false)]
            public string Abreviatura { get; set; }
        }

        /// <summary>
        /// Must be non-null before either Normaliza or Denormaliza runs; both read it without
        /// checking.
        /// </summary>
        public List<Item> Itens { get; set; }

        /// <summary>
        /// Each dictionary is keyed by the Id of its value, as set by ToDictionary in the matching
        /// normaliza method.
        /// </summary>
        public Dictionary<int, Empresa> Empresas { get; set; }
        public Dictionary<int, Cliente> Clientes { get; set; }
        public Dictionary<int, Contrato> Contratos { get; set; }
        public Dictionary<int, UnidadeDeNegocio> UnidadesDeNegocios { get; set; }
        public Dictionary<int, UnidadeDeMedida> UnidadesDeMedida { get; set; }

        /// <summary>
        /// Each step reads only Itens and replaces one dictionary, so their order does not matter;
        /// any previous table contents are discarded.
        /// </summary>
        public void Normaliza()
        {
            normalizaEmpresas();
            normalizaClientes();
            normalizaContratos();
            normalizaUnidadesDeNegocios();
            normalizaUnidadesDeMedida();
        }

        /// <summary>
        /// Indexing a dictionary with an id it lacks throws KeyNotFoundException, so one row with
        /// an unknown company or client id stops the whole pass partway, leaving earlier rows
        /// already filled.
        /// </summary>
        public void Denormaliza()
        {
            foreach (var item in Itens)
            {
                item.NomeDaEmpresa = Empresas[item.IdEmpresa].Nome;
                item.NomeDoCliente = Clientes[item.IdCliente].Nome;
                item.CnpjDoCliente = Clientes[item.IdCliente].Cnpj;
                item.CpfDoCliente = Clientes[item.IdCliente].Cpf;

                // The null check comes first, so optional references never touch their dictionary;
                // a null id yields a null name or number.
                item.NumeroDoContrato = item.IdContrato == null ? null : Contratos[item.IdContrato.Value].Numero;
                item.NomeDaUnidadeDeNegocio = item.IdUnidadeDeNegocio == null ? null : UnidadesDeNegocios[item.IdUnidadeDeNegocio.Value].Nome;
                item.AbreviaturaDaUnidadeDeMedida = item.IdUnidadeDeMedida == null ? null : UnidadesDeMedida[item.IdUnidadeDeMedida.Value].Abreviatura;
            }
        }

        /// <summary>
        /// The grouping key includes the name, so rows with the same id and name collapse into one
        /// entry. If one id appears with two names, say (1, "A") and (1, "B"), two groups share Id
        /// 1 and ToDictionary throws ArgumentException.
        /// </summary>
        private void normalizaEmpresas()
        {
            var empresas = Itens
                .GroupBy(
                    item => new { item.IdEmpresa, item.NomeDaEmpresa })
                .Select((grupo) => new Empresa
                    {
                        Id = grupo.Key.IdEmpresa,
                        Nome = grupo.Key.NomeDaEmpresa
                    });
            // An empty Itens gives an empty dictionary rather than null.
            Empresas = empresas.ToDictionary(c => c.Id);
        }

        /// <summary>
        /// The key holds all four client fields, so a client whose Cnpj or Cpf differs between rows
        /// yields duplicate ids and ToDictionary throws.
        /// </summary>
        private void normalizaClientes()
        {
            var clientes = Itens
                .GroupBy(
                    item => new { item.IdCliente, item.NomeDoCliente, item.CnpjDoCliente, item.CpfDoCliente })
                .Select((grupo) => new Cliente
                    {
                        Id = grupo.Key.IdCliente,
                        Nome = grupo.Key.NomeDoCliente,
                        Cnpj = grupo.Key.CnpjDoCliente,
                        Cpf = grupo.Key.CpfDoCliente
                    });
            Clientes = clientes.ToDictionary(c => c.Id);
        }

        /// <summary>
        /// Rows without a contract are filtered out first, which makes the .Value in the key safe.
        /// </summary>
        private void normalizaContratos()
        {
            var contratos = Itens
                .Where(item => item.IdContrato != null)
                .GroupBy(
                    item => new { Id = item.IdContrato.Value, item.NumeroDoContrato })
                .Select((grupo) => new Contrato
                    {
                        Id = grupo.Key.Id,
                        Numero = grupo.Key.NumeroDoContrato
                    });
            Contratos = contratos.ToDictionary(c => c.Id);
        }

        /// <summary>
        /// Same filter-then-group pattern as contracts, keyed on the business unit id and its name.
        /// </summary>
        private void normalizaUnidadesDeNegocios()
        {
            var unidadesDeNegocio = Itens
                .Where(item => item.IdUnidadeDeNegocio != null)
                .GroupBy(
                    item => new { Id = item.IdUnidadeDeNegocio.Value, item.NomeDaUnidadeDeNegocio })
                .Select((grupo) => new UnidadeDeNegocio
                    {
                        Id = grupo.Key.Id,
                        Nome = grupo.Key.NomeDaUnidadeDeNegocio
                    });
            UnidadesDeNegocios = unidadesDeNegocio.ToDictionary(c => c.Id);
        }

        /// <summary>
        /// Same filter-then-group pattern, keyed on the unit id and its abbreviation; a unit
        /// abbreviated differently across rows causes a duplicate key.
        /// </summary>
        private void normalizaUnidadesDeMedida()
        {
            var unidadesDeMedida = Itens
                .Where(item => item.IdUnidadeDeMedida != null)
                .GroupBy(
                    item => new { Id = item.IdUnidadeDeMedida.Value, item.AbreviaturaDaUnidadeDeMedida })
                .Select((grupo) => new UnidadeDeMedida
                    {
                        Id = grupo.Key.Id,
                        Abreviatura = grupo.Key.AbreviaturaDaUnidadeDeMedida
                    });
            // Units never referenced by a row do not appear here, so the table reflects only the
            // current Itens.
            UnidadesDeMedida = unidadesDeMedida.ToDictionary(c => c.Id);
        }
    }
}
