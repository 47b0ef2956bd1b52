/*
 * Holds a list of shipment-ticket items plus six lookup tables of the names and descriptions those
 * items refer to, and moves the text between the two forms. Normaliza reads only Itens and
 * rebuilds each table by grouping items on an id and its descriptive fields. Denormaliza does the
 * reverse and writes each table's text back onto every item by id. Item's name fields are excluded
 * from data contract serialization, while the lookup classes carry that text as data members, so
 * the tables hold the text between the two calls. Every property setter skips unchanged values and
 * otherwise raises change notifications, including for computed properties that depend on it.
 */
namespace DataTransfer.DTO
{
    using Infra.TypeExtension;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.Serialization;

    /// <summary>
    /// Container for the item list and the id-keyed tables derived from it; the tables stay null
    /// until Normaliza runs or a caller assigns them.
    /// </summary>
    public class RomaneiosDTO : DTOBase
    {
        /// <summary>
        /// Source items; the only data that Normaliza reads, and the list that Denormaliza writes
        /// into.
        /// </summary>
        private List<Item> itens;
        /// <summary>
        /// Each table below is keyed by the same id stored on Item, so Denormaliza can index it
        /// directly with that id.
        /// </summary>
        private Dictionary<int, Talhao> talhoes;
        private Dictionary<int, Cultura> culturas;
        private Dictionary<int, Variedade> variedades;
        private Dictionary<int, Cliente> clientes;
        private Dictionary<int, Produtor> produtores;
        private Dictionary<int, Contrato> contratos;

        public List<Item> Itens
        {
            get => itens;
            set
            {
                // List and Dictionary do not override Equals, so this is a reference check:
                // assigning another list with the same contents still notifies, while adding or
                // removing items in place raises nothing.
                if (Equals(itens, value)) return;
                itens = value;
                OnPropertyChanged(PropertyChangedEventArgsCache.Itens);
            }
        }

        public Dictionary<int, Talhao> Talhoes
        {
            get => talhoes;
            set
            {
                // Same reference-only check as Itens; ToDictionary in normalizaTalhoes always
                // returns a new instance, so a Normaliza call always gets past this check and
                // notifies.
                if (Equals(talhoes, value)) return;
                talhoes = value;
                OnPropertyChanged(PropertyChangedEventArgsCache.Talhoes);
            }
        }

        public Dictionary<int, Cultura> Culturas
        {
            get => culturas;
            set
            {
                if (Equals(culturas, value)) return;
                culturas = value;
                OnPropertyChanged(PropertyChangedEventArgsCache.Culturas);
            }
        }

        public Dictionary<int, Variedade> Variedades
        {
            get => variedades;
            set
            {
                if (Equals(variedades, value)) return;
                variedades = value;
                OnPropertyChanged(PropertyChangedEventArgsCache.Variedades);
            }
        }

        public Dictionary<int, Cliente> Clientes
        {
            get => clientes;
            set
            {
                if (Equals(clientes, value)) return;
                clientes = value;
                OnPropertyChanged(PropertyChangedEventArgsCache.Clientes);
            }
        }

        public Dictionary<int, Produtor> Produtores
        {
            get => produtores;
            set
            {
                if (Equals(produtores, value)) return;
                produtores = value;
                OnPropertyChanged(PropertyChangedEventArgsCache.Produtores);
            }
        }

        public Dictionary<int, Contrato> Contratos
        {
            get => contratos;
            set
            {
                if (Equals(contratos, value)) return;
                contratos = value;
                OnPropertyChanged(PropertyChangedEventArgsCache.Contratos);
            }
        }

        /// <summary>
        /// Replaces all six tables with fresh ones built from Itens. Each helper reads only Itens
        /// and writes only its own table, so their order does not affect the result. An empty Itens
        /// gives six empty dictionaries, and a null Itens makes the first LINQ call throw
        /// ArgumentNullException.
        /// </summary>
        public void Normaliza()
        {
            normalizaTalhoes();
            normalizaCulturas();
            normalizaVariedades();
            normalizaClientes();
            normalizaProdutores();
            normalizaContratos();
        }

        /// <summary>
        /// Fills each item's name and description fields from the tables, using the item's nullable
        /// ids. The tables must already be set (by Normaliza or by the caller); a null table throws
        /// NullReferenceException once an item has that id, and an id missing from its table throws
        /// KeyNotFoundException.
        /// </summary>
        public void Denormaliza()
        {
            // A null Itens throws here, before any table is touched.
            foreach (var item in Itens)
            {
                // A null id clears the field rather than keeping its old text. Example: IdTalhao 7
                // reads Talhoes[7]. Codigo and Nome both come from that single Talhao, which is
                // looked up once for each field.
                item.CodigoDoTalhao = !item.IdTalhao.HasValue ? null : Talhoes[item.IdTalhao.Value].Codigo;
                item.NomeDoTalhao = !item.IdTalhao.HasValue ? null : Talhoes[item.IdTalhao.Value].Nome;
                item.NomeDaCultura = !item.IdCultura.HasValue ? null : Culturas[item.IdCultura.Value].Nome;
                item.NomeDaVariedade = !item.IdVariedade.HasValue ? null : Variedades[item.IdVariedade.Value].Nome;
                item.NomeDoCliente = !item.IdCliente.HasValue ? null : Clientes[item.IdCliente.Value].Nome;
                item.NomeDoProdutor = !item.IdProdutor.HasValue ? null : Produtores[item.IdProdutor.Value].Nome;
                // Contrato text goes into DescricaoDoContrato, the only field here filled from
                // Descricao instead of Nome.
                item.DescricaoDoContrato = !item.IdContrato.HasValue ? null : Contratos[item.IdContrato.Value].Descricao;
            }
        }

        /// <summary>
        /// Builds one Talhao per distinct (IdTalhao, CodigoDoTalhao, NomeDoTalhao) triple among
        /// items whose IdTalhao is set. Example: three items with id 7, code "T07", name "Sede"
        /// collapse into one group, giving one Talhao {7, "T07", "Sede"}.
        /// </summary>
        private void normalizaTalhoes()
        {
            // Deferred query; it runs only when ToDictionary enumerates it below, so it sees Itens
            // as they are at that moment.
            var talhoes = Itens
                .Where(item => item.IdTalhao.HasValue)
                .GroupBy(item => new
                {
                    item.IdTalhao,
                    item.CodigoDoTalhao,
                    item.NomeDoTalhao
                })
                .Select(grupo => new Talhao
                {
                    Id = grupo.Key.IdTalhao.Value,
                    Codigo = grupo.Key.CodigoDoTalhao,
                    Nome = grupo.Key.NomeDoTalhao
                });
            // The group key includes the text fields, so if two items share an id but differ in
            // code or name (for example "Sede" and "SEDE", since string equality is
            // case-sensitive) two Talhao objects get the same Id and ToDictionary throws
            // ArgumentException. Every item with a given id must carry identical text.
            Talhoes = talhoes.ToDictionary(t => t.Id);
        }

        /// <summary>
        /// Same pattern as normalizaTalhoes, keyed on (IdCultura, NomeDaCultura); items without
        /// IdCultura are skipped.
        /// </summary>
        private void normalizaCulturas()
        {
            var culturas = Itens
                .Where(item => item.IdCultura.HasValue)
                .GroupBy(item => new
                {
                    item.IdCultura,
                    item.NomeDaCultura
                })
                .Select(grupo => new Cultura
                {
                    Id = grupo.Key.IdCultura.Value,
                    Nome = grupo.Key.NomeDaCultura
                });
            // Throws ArgumentException if one IdCultura appears with two different NomeDaCultura
            // values.
            Culturas = culturas.ToDictionary(c => c.Id);
        }

        /// <summary>
        /// One Variedade per distinct (IdVariedade, NomeDaVariedade) pair; a repeated id with
        /// differing names throws at ToDictionary.
        /// </summary>
        private void normalizaVariedades()
        {
            var variedades = Itens
                .Where(item => item.IdVariedade.HasValue)
                .GroupBy(item => new
                {
                    item.IdVariedade,
                    item.NomeDaVariedade
                })
                .Select(grupo => new Variedade
                {
                    Id = grupo.Key.IdVariedade.Value,
                    Nome = grupo.Key.NomeDaVariedade
                });
            Variedades = variedades.ToDictionary(v => v.Id);
        }

        /// <summary>
        /// One Cliente per distinct (IdCliente, NomeDoCliente) pair; the same duplicate-id rule
        /// applies.
        /// </summary>
        private void normalizaClientes()
        {
            var clientes = Itens
                .Where(item => item.IdCliente.HasValue)
                .GroupBy(item => new
                {
                    item.IdCliente,
                    item.NomeDoCliente
                })
                .Select(grupo => new Cliente
                {
                    Id = grupo.Key.IdCliente.Value,
                    Nome = grupo.Key.NomeDoCliente
                });
            Clientes = clientes.ToDictionary(c => c.Id);
        }

        /// <summary>
        /// One Produtor per distinct (IdProdutor, NomeDoProdutor) pair; the same duplicate-id rule
        /// applies.
        /// </summary>
        private void normalizaProdutores()
        {
            var produtores = Itens
                .Where(item => item.IdProdutor.HasValue)
                .GroupBy(item => new
                {
                    item.IdProdutor,
                    item.NomeDoProdutor
                })
                .Select(grupo => new Produtor
                {
                    Id = grupo.Key.IdProdutor.Value,
                    Nome = grupo.Key.NomeDoProdutor
                });
            Produtores = produtores.ToDictionary(p => p.Id);
        }

        /// <summary>
        /// One Contrato per distinct (IdContrato, DescricaoDoContrato) pair; the same duplicate-id
        /// rule applies.
        /// </summary>
        private void normalizaContratos()
        {
            var contratos = Itens
                .Where(item => item.IdContrato.HasValue)
                .GroupBy(item => new
                {
                    item.IdContrato,
                    item.DescricaoDoContrato
                })
                .Select(grupo => new Contrato
                {
                    Id = grupo.Key.IdContrato.Value,
                    Descricao = grupo.Key.DescricaoDoContrato
                });
            Contratos = contratos.ToDictionary(c => c.Id);
        }

        /// <summary>
        /// One ticket line. The serialized members use one- or two-character names, and
        /// EmitDefaultValue = false leaves out zero, false, null and default DateTime values, so
        /// those come back as the type's default after deserialization. The text looked up through
        /// ids is IgnoreDataMember and has to be restored by Denormaliza.
        /// </summary>
        [DataContract(Name = "DC138a", Namespace = "")]
        public class Item : DTOBase
        {
            private int id;
            private int? numeroRomaneioOrigem;
            private int? numeroRomaneioDestino;
            private string numeroNotaFiscalOrigem;
            private string numeroNotaFiscalDestino;
            private DateTime dataDaSaida;
            private DateTime dataDaEntrada;
            private string placaDoVeiculo1;
            private int pesoLiquidoOrigem;
            private int pesoLiquidoDestino;
            private int pesoLiquidoFinalOrigem;
            private int pesoLiquidoFinalDestino;
            private decimal diferencaPesosLiquidosFinais;
            private int? idTalhao;
            private int? idFatura;
            private int? idDeterminacaoDeUmidade;
            private int? idAutorizacaoDePagamentoDoFrete;
            private bool declarouSojaIntacta;
            private string numeroTesteSojaIntacta;
            private bool testeSojaIntactaPositivo;
            private int? idCultura;
            private int? idVariedade;
            private int? idCliente;
            private int? idProdutor;
            private int? idContrato;
            private int? idLocalDeOrigem;
            private string finalidade;
            private string tipoDeOrigem;
            private string nomeDoLocalDeOrigem;
            private string nomeDoLocalDeDestino;
            private string numeroDoLote;
            private int? numeroDoTicket;
            private int? numeroDeContentores;
            private decimal? pesoPorContentor;
            private decimal quantidadeDescartePreLimpeza;
            private decimal quantidadeDescarteDeColheita;
            private decimal quantidadeDescarteDeEmbalamento;
            private string descricaoDoContrato;
            private string nomeDoProdutor;
            private string codigoDoTalhao;
            private string nomeDoTalhao;
            private string nomeDaCultura;
            private string nomeDaVariedade;
            private string nomeDoCliente;

            /// <summary>
            /// An Id of 0 is not written; a reader receives 0 back by default, so the two cannot be
            /// told apart.
            /// </summary>
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Id
            {
                get => id;
                set
                {
                    if (id == value) return;
                    id = value;
                    OnPropertyChanged(PropertyChangedEventArgsCache.Id);
                }
            }

            [DataMember(Name = "B", EmitDefaultValue = false)]
            public int? NumeroRomaneioOrigem
            {
                get => numeroRomaneioOrigem;
                set
                {
                    // Nullable comparison: null equals null, and null never equals a number, so
                    // going from null to 0 still notifies.
                    if (numeroRomaneioOrigem == value) return;
                    numeroRomaneioOrigem = value;
                    OnPropertyChanged(PropertyChangedEventArgsCache.NumeroRomaneioOrigem);
                }
            }

            [DataMember(Name = "C", EmitDefaultValue = false)]
            public int? NumeroRomaneioDestino
            {
                get => numeroRomaneioDestino;
                set
                {
                    if (numeroRomaneioDestino == value) return;
                    numeroRomaneioDestino = value;
                    OnPropertyChanged(PropertyChangedEventArgsCache.NumeroRomaneioDestino);
                }
            }

            [DataMember(Name = "D", EmitDefaultValue = false)]
            public string NumeroNotaFiscalOrigem
            {
                get => numeroNotaFiscalOrigem;
                set
                {
                    // String == compares by value and is case-sensitive, so changing only the
                    // casing counts as a change.
                    if (numeroNotaFiscalOrigem == value) return;
                    numeroNotaFiscalOrigem = value;
                    OnPropertyChanged(PropertyChangedEventArgsCache.NumeroNotaFiscalOrigem);
                }
            }

            [DataMember(Name = "E", EmitDefaultValue = false)]
            public string NumeroNotaFiscalDestino
            {
                get => numeroNotaFiscalDestino;
                set
                {
                    if (numeroNotaFiscalDestino == value) return;
                    numeroNotaFiscalDestino = value;
                    OnPropertyChanged(PropertyChangedEventArgsCache.NumeroNotaFiscalDestino);
                }
            }

            /// <summary>
            /// A DateTime equal to default is omitted from the serialized output.
            /// </summary>
            [DataMember(Name = "F", EmitDefaultValue = false)]
            public DateTime DataDaSaida
            {
                get => dataDaSaida;
                set
                {
                    // The incoming value is compared against the stored one before ToUtc is
                    // applied.
                    if (dataDaSaida == value) return;
                    // Stores the result of ToUtc from Infra.TypeExtension rather than the value as
                    // passed.
                    dataDaSaida = value.ToUtc();
                    OnPropertyChanged(PropertyChangedEventArgsCache.DataDaSaida);
                }
            }

            [DataMember(Name = "G", EmitDefaultValue = false)]
            public DateTime DataDaEntrada
            {
                get => dataDaEntrada;
                set
                {
                    if (dataDaEntrada == value) return;
                    dataDaEntrada = value.ToUtc();
                    // DataEHoraDaEntrada is computed from DataDaEntrada, so bindings to it are
                    // told to refresh first.
                    OnPropertyChanged(PropertyChangedEventArgsCache.DataEHoraDaEntrada);
                    OnPropertyChanged(PropertyChangedEventArgsCache.DataDaEntrada);
                }
            }

            [DataMember(Name = "H", EmitDefaultValue = false)]
            public string PlacaDoVeiculo1
            {
                get => placaDoVeiculo1;
                set
                {
                    if (placaDoVeiculo1 == value) return;
                    placaDoVeiculo1 = value;
                    OnPropertyChanged(PropertyChangedEventArgsCache.PlacaDoVeiculo1);
                }
            }

            [DataMember(Name = "I", EmitDefaultValue = false)]
            public int PesoLiquidoOrigem
            {
                get => pesoLiquidoOrigem;
                set
                {
                    if (pesoLiquidoOrigem == value) return;
                    pesoLiquidoOrigem = value;
                    // PesoDescontadoOrigem is computed from this value, so it is notified as well.
                    // Example: 30000 and a final weight of 29400 give 600.
                    OnPropertyChanged(PropertyChangedEventArgsCache.PesoDescontadoOrigem);
                    OnPropertyChanged(PropertyChangedEventArgsCache.PesoLiquidoOrigem);
                }
            }

            [DataMember(Name = "J", EmitDefaultValue = false)]
            public int PesoLiquidoDestino
            {
                get => pesoLiquidoDestino;
                set
                {
                    if (pesoLiquidoDestino == value) return;
                    pesoLiquidoDestino = value;
                    // Same dependency on the destination side: PesoDescontadoDestino is
                    // PesoLiquidoDestino minus PesoLiquidoFinalDestino.
                    OnPropertyChanged(PropertyChangedEventArgsCache.PesoDescontadoDestino);
                    OnPropertyChanged(PropertyChangedEventArgsCache.PesoLiquidoDestino);
                }
            }

            [DataMember(Name = "K", EmitDefaultValue = false)]
            public int PesoLiquidoFinalOrigem
            {
                get => pesoLiquidoFinalOrigem;
                set
                {
                    if (pesoLiquidoFinalOrigem == value) return;
                    pesoLiquidoFinalOrigem = value;
                    // Changing the final weight also changes the discounted weight, so both
                    // notifications fire.
                    OnPropertyChanged(PropertyChangedEventArgsCache.PesoDescontadoOrigem);
                    OnPropertyChanged(PropertyChangedEventArgsCache.PesoLiquidoFinalOrigem);
                }
            }

            [DataMember(Name = "L", EmitDefaultValue = false)]
            public int PesoLiquidoFinalDestino
            {
                get => pesoLiquidoFinalDestino;
                set
                {
                    if (pesoLiquidoFinalDestino == value) return;
                    pesoLiquidoFinalDestino = value;
                    OnPropertyChanged(PropertyChangedEventArgsCache.PesoDescontadoDestino);
                    OnPropertyChanged(PropertyChangedEventArgsCache.PesoLiquidoFinalDestino);
                }
            }

            [DataMember(Name = "M", EmitDefaultValue = false)]
            public decimal DiferencaPesosLiquidosFinais
            {
                get => diferencaPesosLiquidosFinais;
                set
                {
                    // Decimal equality ignores trailing zeros, so 1.0 and 1.00 count as the same
                    // value and raise nothing.
                    if (diferencaPesosLiquidosFinais == value) return;
                    diferencaPesosLiquidosFinais = value;
                    OnPropertyChanged(PropertyChangedEventArgsCache.DiferencaPesosLiquidosFinais);
                }
            }

            [DataMember(Name = "N", EmitDefaultValue = false)]
            public int? IdTalhao
            {
                get => idTalhao;
                set
                {
                    if (idTalhao == value) return;
                    idTalhao = value;
                    OnPropertyChanged(PropertyChangedEventArgsCache.IdTalhao);
                }
            }

            [DataMember(Name = "O", EmitDefaultValue = false)]
            public int? IdFatura
            {
                get => idFatura;
                set
                {
                    if (idFatura == value) return;
                    idFatura = value;
                    OnPropertyChanged(PropertyChangedEventArgsCache.IdFatura);
                }
            }

            [DataMember(Name = "P", EmitDefaultValue = false)]
            public int? IdDeterminacaoDeUmidade
            {
                get => idDeterminacaoDeUmidade;
                set
                {
                    if (idDeterminacaoDeUmidade == value) return;
                    idDeterminacaoDeUmidade = value;
                    OnPropertyChanged(PropertyChangedEventArgsCache.IdDeterminacaoDeUmidade);
                }
            }

            [DataMember(Name = "Q", EmitDefaultValue = false)]
            public int? IdAutorizacaoDePagamentoDoFrete
            {
                get => idAutorizacaoDePagamentoDoFrete;
                set
                {
                    if (idAutorizacaoDePagamentoDoFrete == value) return;
                    idAutorizacaoDePagamentoDoFrete = value;
                    OnPropertyChanged(PropertyChangedEventArgsCache.IdAutorizacaoDePagamentoDoFrete);
                }
            }

            [DataMember(Name = "R", EmitDefaultValue = false)]
            public bool DeclarouSojaIntacta
            {
                get => declarouSojaIntacta;
                set
                {
                    if (declarouSojaIntacta == value) return;
                    declarouSojaIntacta = value;
                    // Both text properties read DeclarouSojaIntacta, so both are notified before
                    // the flag itself.
                    OnPropertyChanged(PropertyChangedEventArgsCache.TextoDeclarouSojaIntacta);
                    OnPropertyChanged(PropertyChangedEventArgsCache.TextoTesteSojaIntactaPositivo);
                    OnPropertyChanged(PropertyChangedEventArgsCache.DeclarouSojaIntacta);
                }
            }

            [DataMember(Name = "S", EmitDefaultValue = false)]
            public string NumeroTesteSojaIntacta
            {
                get => numeroTesteSojaIntacta;
                set
                {
                    if (numeroTesteSojaIntacta == value) return;
                    numeroTesteSojaIntacta = value;
                    OnPropertyChanged(PropertyChangedEventArgsCache.NumeroTesteSojaIntacta);
                }
            }

            [DataMember(Name = "T", EmitDefaultValue = false)]
            public bool TesteSojaIntactaPositivo
            {
                get => testeSojaIntactaPositivo;
                set
                {
                    if (testeSojaIntactaPositivo == value) return;
                    testeSojaIntactaPositivo = value;
                    // Only TextoTesteSojaIntactaPositivo depends on this flag;
                    // TextoDeclarouSojaIntacta does not.
                    OnPropertyChanged(PropertyChangedEventArgsCache.TextoTesteSojaIntactaPositivo);
                    OnPropertyChanged(PropertyChangedEventArgsCache.TesteSojaIntactaPositivo);
                }
            }

            [DataMember(Name = "U", EmitDefaultValue = false)]
            public int? IdCultura
            {
                get => idCultura;
                set
                {
                    if (idCultura == value) return;
                    idCultura = value;
                    OnPropertyChanged(PropertyChangedEventArgsCache.IdCultura);
                }
            }

            [DataMember(Name = "V", EmitDefaultValue = false)]
            public int? IdVariedade
            {
                get => idVariedade;
                set
                {
                    if (idVariedade == value) return;
                    idVariedade = value;
                    OnPropertyChanged(PropertyChangedEventArgsCache.IdVariedade);
                }
            }

            [DataMember(Name = "W", EmitDefaultValue = false)]
            public int? IdCliente
            {
                get => idCliente;
                set
                {
                    if (idCliente == value) return;
                    idCliente = value;
                    OnPropertyChanged(PropertyChangedEventArgsCache.IdCliente);
                }
            }

            [DataMember(Name = "X", EmitDefaultValue = false)]
            public int? IdProdutor
            {
                get => idProdutor;
                set
                {
                    if (idProdutor == value) return;
                    idProdutor = value;
                    OnPropertyChanged(PropertyChangedEventArgsCache.IdProdutor);
                }
            }

            [DataMember(Name = "Y", EmitDefaultValue = false)]
            public int? IdContrato
            {
                get => idContrato;
                set
                {
                    if (idContrato == value) return;
                    idContrato = value;
                    OnPropertyChanged(PropertyChangedEventArgsCache.IdContrato);
                }
            }

            [DataMember(Name = "Z", EmitDefaultValue = false)]
            public int? IdLocalDeOrigem
            {
                get => idLocalDeOrigem;
                set
                {
                    if (idLocalDeOrigem == value) return;
                    idLocalDeOrigem = value;
                    OnPropertyChanged(PropertyChangedEventArgsCache.IdLocalDeOrigem);
                }
            }

            [DataMember(Name = "a", EmitDefaultValue = false)]
            public string Finalidade
            {
                get => finalidade;
                set
                {
                    if (finalidade == value) return;
                    finalidade = value;
                    OnPropertyChanged(PropertyChangedEventArgsCache.Finalidade);
                }
            }

            [DataMember(Name = "b", EmitDefaultValue = false)]
            public string TipoDeOrigem
            {
                get => tipoDeOrigem;
                set
                {
                    if (tipoDeOrigem == value) return;
                    tipoDeOrigem = value;
                    // DescricaoDoLocalDeOrigem switches on TipoDeOrigem, so any change here can
                    // change that text.
                    OnPropertyChanged(PropertyChangedEventArgsCache.DescricaoDoLocalDeOrigem);
                    OnPropertyChanged(PropertyChangedEventArgsCache.TipoDeOrigem);
                }
            }

            [DataMember(Name = "c", EmitDefaultValue = false)]
            public string NomeDoLocalDeOrigem
            {
                get => nomeDoLocalDeOrigem;
                set
                {
                    if (nomeDoLocalDeOrigem == value) return;
                    nomeDoLocalDeOrigem = value;
                    // For the "ARMAZÉM" branch, DescricaoDoLocalDeOrigem returns this name, so it
                    // is notified too.
                    OnPropertyChanged(PropertyChangedEventArgsCache.DescricaoDoLocalDeOrigem);
                    OnPropertyChanged(PropertyChangedEventArgsCache.NomeDoLocalDeOrigem);
                }
            }

            [DataMember(Name = "d", EmitDefaultValue = false)]
            public string NomeDoLocalDeDestino
            {
                get => nomeDoLocalDeDestino;
                set
                {
                    if (nomeDoLocalDeDestino == value) return;
                    nomeDoLocalDeDestino = value;
                    OnPropertyChanged(PropertyChangedEventArgsCache.NomeDoLocalDeDestino);
                }
            }

            [DataMember(Name = "e", EmitDefaultValue = false)]
            public string NumeroDoLote
            {
                get => numeroDoLote;
                set
                {
                    if (numeroDoLote == value) return;
                    numeroDoLote = value;
                    OnPropertyChanged(PropertyChangedEventArgsCache.NumeroDoLote);
                }
            }

            [DataMember(Name = "f", EmitDefaultValue = false)]
            public int? NumeroDoTicket
            {
                get => numeroDoTicket;
                set
                {
                    if (numeroDoTicket == value) return;
                    numeroDoTicket = value;
                    OnPropertyChanged(PropertyChangedEventArgsCache.NumeroDoTicket);
                }
            }

            [DataMember(Name = "g", EmitDefaultValue = false)]
            public int? NumeroDeContentores
            {
                get => numeroDeContentores;
                set
                {
                    if (numeroDeContentores == value) return;
                    numeroDeContentores = value;
                    OnPropertyChanged(PropertyChangedEventArgsCache.NumeroDeContentores);
                }
            }

            [DataMember(Name = "h", EmitDefaultValue = false)]
            public decimal? PesoPorContentor
            {
                get => pesoPorContentor;
                set
                {
                    if (pesoPorContentor == value) return;
                    pesoPorContentor = value;
                    OnPropertyChanged(PropertyChangedEventArgsCache.PesoPorContentor);
                }
            }

            [DataMember(Name = "i", EmitDefaultValue = false)]
            public decimal QuantidadeDescartePreLimpeza
            {
                get => quantidadeDescartePreLimpeza;
                set
                {
                    if (quantidadeDescartePreLimpeza == value) return;
                    quantidadeDescartePreLimpeza = value;
                    OnPropertyChanged(PropertyChangedEventArgsCache.QuantidadeDescartePreLimpeza);
                }
            }

            [DataMember(Name = "j", EmitDefaultValue = false)]
            public decimal QuantidadeDescarteDeColheita
            {
                get => quantidadeDescarteDeColheita;
                set
                {
                    if (quantidadeDescarteDeColheita == value) return;
                    quantidadeDescarteDeColheita = value;
                    OnPropertyChanged(PropertyChangedEventArgsCache.QuantidadeDescarteDeColheita);
                }
            }

            [DataMember(Name = "k", EmitDefaultValue = false)]
            public decimal QuantidadeDescarteDeEmbalamento
            {
                get => quantidadeDescarteDeEmbalamento;
                set
                {
                    if (quantidadeDescarteDeEmbalamento == value) return;
                    quantidadeDescarteDeEmbalamento = value;
                    OnPropertyChanged(PropertyChangedEventArgsCache.QuantidadeDescarteDeEmbalamento);
                }
            }

            /// <summary>
            /// Excluded from serialization; filled by Denormaliza from Contratos and read by
            /// normalizaContratos.
            /// </summary>
            [IgnoreDataMember]
            public string DescricaoDoContrato
            {
                get => descricaoDoContrato;
                set
                {
                    if (descricaoDoContrato == value) return;
                    descricaoDoContrato = value;
                    OnPropertyChanged(PropertyChangedEventArgsCache.DescricaoDoContrato);
                }
            }

            [IgnoreDataMember]
            public string NomeDoProdutor
            {
                get => nomeDoProdutor;
                set
                {
                    if (nomeDoProdutor == value) return;
                    nomeDoProdutor = value;
                    OnPropertyChanged(PropertyChangedEventArgsCache.NomeDoProdutor);
                }
            }

            [IgnoreDataMember]
            public string CodigoDoTalhao
            {
                get => codigoDoTalhao;
                set
                {
                    if (codigoDoTalhao == value) return;
                    codigoDoTalhao = value;
                    // The code is used in DescricaoDoLocalDeOrigem, which is notified together
                    // with the code.
                    OnPropertyChanged(PropertyChangedEventArgsCache.DescricaoDoLocalDeOrigem);
                    OnPropertyChanged(PropertyChangedEventArgsCache.CodigoDoTalhao);
                }
            }

            [IgnoreDataMember]
            public string NomeDoTalhao
            {
                get => nomeDoTalhao;
                set
                {
                    if (nomeDoTalhao == value) return;
                    nomeDoTalhao = value;
                    // The name feeds DescricaoDoLocalDeOrigem after the code is stripped from it.
                    OnPropertyChanged(PropertyChangedEventArgsCache.DescricaoDoLocalDeOrigem);
                    OnPropertyChanged(PropertyChangedEventArgsCache.NomeDoTalhao);
                }
            }

            [IgnoreDataMember]
            public string NomeDaCultura
            {
                get => nomeDaCultura;
                set
                {
                    if (nomeDaCultura == value) return;
                    nomeDaCultura = value;
                    // DescricaoDoLocalDeOrigem appends the crop name, so it is notified here and
                    // for the variety.
                    OnPropertyChanged(PropertyChangedEventArgsCache.DescricaoDoLocalDeOrigem);
                    OnPropertyChanged(PropertyChangedEventArgsCache.NomeDaCultura);
                }
            }

            [IgnoreDataMember]
            public string NomeDaVariedade
            {
                get => nomeDaVariedade;
                set
                {
                    if (nomeDaVariedade == value) return;
                    nomeDaVariedade = value;
                    OnPropertyChanged(PropertyChangedEventArgsCache.DescricaoDoLocalDeOrigem);
                    OnPropertyChanged(PropertyChangedEventArgsCache.NomeDaVariedade);
                }
            }

            /// <summary>
            /// Excluded from serialization and not used by any computed property, so only its own
            /// notification fires.
            /// </summary>
            [IgnoreDataMember]
            public string NomeDoCliente
            {
                get => nomeDoCliente;
                set
                {
                    if (nomeDoCliente == value) return;
                    nomeDoCliente = value;
                    OnPropertyChanged(PropertyChangedEventArgsCache.NomeDoCliente);
                }
            }

            /// <summary>
            /// Custom format: day, month and two-digit year, then 24-hour time. Here "/" and ":"
            /// are replaced by the current culture's date and time separators. It is not
            /// serialized.
            /// </summary>
            public string DataEHoraDaEntrada => DataDaEntrada.ToString("dd/MM/yy HH:mm");
            /// <summary>
            /// Plain int subtraction. It is negative when the final weight exceeds the net weight,
            /// and it is recomputed on every read.
            /// </summary>
            public int PesoDescontadoOrigem => PesoLiquidoOrigem - PesoLiquidoFinalOrigem;
            /// <summary>
            /// Same calculation for the destination weights.
            /// </summary>
            public int PesoDescontadoDestino => PesoLiquidoDestino - PesoLiquidoFinalDestino;

            /// <summary>
            /// Builds a readable origin label. It is the location name for warehouse origins, and
            /// otherwise the plot code and name followed by crop and variety.
            /// </summary>
            public string DescricaoDoLocalDeOrigem
            {
                get
                {
                    // Exact, case-sensitive match including the accent; any other value, null
                    // included, takes the plot branch.
                    if (TipoDeOrigem == "ARMAZÉM") return NomeDoLocalDeOrigem;
                    // Null or empty becomes empty; otherwise the value is trimmed and uppercased
                    // with the current culture, so code and name compare in the same case.
                    var codigoDoTalhao = string.IsNullOrEmpty(CodigoDoTalhao) ? string.Empty : CodigoDoTalhao.Trim().ToUpper();
                    var nomeDoTalhao = string.IsNullOrEmpty(NomeDoTalhao) ? string.Empty : NomeDoTalhao.Trim().ToUpper();
                    if (!string.IsNullOrEmpty(nomeDoTalhao))
                    {
                        // Removes the code from the name wherever it occurs. Example: code "t07"
                        // and name "T07 - Sede" become "T07" and "T07 - SEDE", then " - SEDE".
                        nomeDoTalhao = string.IsNullOrEmpty(codigoDoTalhao) ? nomeDoTalhao : nomeDoTalhao.Replace(codigoDoTalhao, string.Empty);
                        // Removes every hyphen, including ones inside the name itself; continuing
                        // the example, " - SEDE" becomes "  SEDE", and Trim then leaves "SEDE".
                        nomeDoTalhao = nomeDoTalhao.Replace("-", string.Empty);
                        nomeDoTalhao = nomeDoTalhao.Trim();
                    }
                    // Continuing the example this gives "T07 SEDE". A name that ends up empty
                    // leaves just the code, which may itself be empty.
                    var talhao = string.IsNullOrEmpty(nomeDoTalhao) ? codigoDoTalhao : codigoDoTalhao + " " + nomeDoTalhao;
                    // Crop and variety are appended unchanged and not uppercased, and a null one
                    // concatenates as empty. Example: "T07 SEDE - Soja Precoce"; with both null
                    // the label ends in " - " plus a space.
                    return talhao + " - " + NomeDaCultura + " " + NomeDaVariedade;
                }
            }
            /// <summary>
            /// Always "Sim" or "Não", and never null.
            /// </summary>
            public string TextoDeclarouSojaIntacta => DeclarouSojaIntacta ? "Sim" : "Não";
            /// <summary>
            /// Null when the item was declared, so the test text appears only for undeclared items.
            /// Example: not declared and test positive gives "Positivo".
            /// </summary>
            public string TextoTesteSojaIntactaPositivo => DeclarouSojaIntacta ? null : (TesteSojaIntactaPositivo ? "Positivo" : "Negativo");
        }

        /// <summary>
        /// Plot lookup entry produced by normalizaTalhoes and read by Denormaliza. Its members
        /// reuse the short serialized names, and an Id of 0 is omitted.
        /// </summary>
        [DataContract(Name = "DC138b", Namespace = "")]
        public class Talhao
        {
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Id { get; set; }

            [DataMember(Name = "B", EmitDefaultValue = false)]
            public string Codigo { get; set; }

            [DataMember(Name = "C", EmitDefaultValue = false)]
            public string Nome { get; set; }
        }

        /// <summary>
        /// Crop lookup entry: id and name only. Built by normalizaCulturas.
        /// </summary>
        [DataContract(Name = "DC138c", Namespace = "")]
        public class Cultura
        {
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Id { get; set; }

            [DataMember(Name = "B", EmitDefaultValue = false)]
            public string Nome { get; set; }
        }

        /// <summary>
        /// Variety lookup entry, shaped like Cultura and built by normalizaVariedades.
        /// </summary>
        [DataContract(Name = "DC138d", Namespace = "")]
        public class Variedade
        {
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Id { get; set; }

            [DataMember(Name = "B", EmitDefaultValue = false)]
            public string Nome { get; set; }
        }

        /// <summary>
        /// Client lookup entry, filled by normalizaClientes and copied back into NomeDoCliente.
        /// </summary>
        [DataContract(Name = "DC138e", Namespace = "")]
        public class Cliente
        {
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Id { get; set; }

            [DataMember(Name = "B", EmitDefaultValue = false)]
            public string Nome { get; set; }
        }

        /// <summary>
        /// Producer lookup entry, filled by normalizaProdutores and copied back into
        /// NomeDoProdutor.
        /// </summary>
        [DataContract(Name = "DC138f", Namespace = "")]
        public class Produtor
        {
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Id { get; set; }

            [DataMember(Name = "B", EmitDefaultValue = false)]
            public string Nome { get; set; }
        }

        /// <summary>
        /// Contract lookup entry. It carries Descricao in the slot where the other entries keep
        /// Nome.
        /// </summary>
        [DataContract(Name = "DC138g", Namespace = "")]
        public class Contrato
        {
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Id { get; set; }

            [DataMember(Name = "B", EmitDefaultValue = false)]
            public string Descricao { get; set; }
        }
    }
}
