using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System;
using System.Runtime.Serialization;
using Infra.TypeExtension;

namespace DataTransfer.DTO
{
    public class RelatorioDetalhadoDeOperacoesAgricolasDTO
    {
        [DataContract(Name = "DC253b", Namespace = "")]
        public class Ano
        {
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Id { get; set; }

            [DataMember(Name = "B", EmitDefaultValue = false)]
            public string Nome { get; set; }
        }

        [DataContract(Name = "DC253c", Namespace = "")]
        public class Cultura
        {
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Id { get; set; }

            [DataMember(Name = "B", EmitDefaultValue = false)]
            public string Nome { get; set; }
        }

        [DataContract(Name = "DC253d", Namespace = "")]
        public class Fazenda
        {
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Id { get; set; }

            [DataMember(Name = "B", EmitDefaultValue = false)]
            public string Nome { get; set; }
        }

        [DataContract(Name = "DC253e", Namespace = "")]
        public class Lavoura
        {
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Id { get; set; }

            [DataMember(Name = "B", EmitDefaultValue = false)]
            public int IdTalhao { get; set; }

            [DataMember(Name = "C", EmitDefaultValue = false)]
            public string CodigoDoTalhao { get; set; }

            [DataMember(Name = "D", EmitDefaultValue = false)]
            public string NomeDoTalhao { get; set; }

            [DataMember(Name = "E", EmitDefaultValue = false)]
            public decimal AreaDePlantio { get; set; }

            [DataMember(Name = "F", EmitDefaultValue = false)]
            public int? IdVariedade { get; set; }

            [IgnoreDataMember]
            public Variedade Variedade { get; set; }
        }

        [DataContract(Name = "DC253f", Namespace = "")]
        public class Operacao
        {
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Id { get; set; }

            [DataMember(Name = "B", EmitDefaultValue = false)]
            public string Nome { get; set; }
        }

        [DataContract(Name = "DC253g", Namespace = "")]
        public class Fornecedor
        {
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Id { get; set; }

            [DataMember(Name = "B", EmitDefaultValue = false)]
            public string Nome { get; set; }
        }

        [DataContract(Name = "DC253h", Namespace = "")]
        public class Variedade
        {
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Id { get; set; }

            [DataMember(Name = "B", EmitDefaultValue = false)]
            public string Nome { get; set; }
        }

        [DataContract(Name = "DC253i", Namespace = "")]
        public class Operador
        {
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Id { get; set; }

            [DataMember(Name = "B", EmitDefaultValue = false)]
            public string Nome { get; set; }
        }

        [DataContract(Name = "DC253j", Namespace = "")]
        public class Maquina
        {
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Id { get; set; }

            [DataMember(Name = "B", EmitDefaultValue = false)]
            public string CodigoDeFrota { get; set; }

            [DataMember(Name = "C", EmitDefaultValue = false)]
            public string Descricao { get; set; }
        }

        [DataContract(Name = "DC253k", Namespace = "")]
        public class Implemento
        {
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Id { get; set; }

            [DataMember(Name = "B", EmitDefaultValue = false)]
            public string Descricao { get; set; }

            [DataMember(Name = "C", EmitDefaultValue = false)]
            public string CodigoDeFrotaDoImplemento { get; set; }
        }

        public Dictionary<int, Ano> Anos;
        public Dictionary<int, Cultura> Culturas;
        public Dictionary<int, Fazenda> Fazendas;
        public Dictionary<int, Lavoura> Lavouras;
        public Dictionary<int, Operacao> Operacoes;
        public Dictionary<int, Variedade> Variedades;
        public Dictionary<int, Fornecedor> Fornecedores;
        public Dictionary<int, Operador> Operadores;
        public Dictionary<int, Maquina> Maquinas;
        public Dictionary<int, Implemento> Implementos;

        public List<Item> Itens { get; set; }

        public void Normaliza()
        {
            normalizaAnos();
            normalizaCulturas();
            normalizaFazendas();
            normalizaLavouras();
            normalizaOperacoes();
            normalizaVariedades();
            normalizaFornecedores();
            normalizaOperadores();
            normalizaMaquinas();
            normalizaImplementos();
        }

        public void Denormaliza()
        {
            foreach (Item item in Itens)
            {
                item.NomeDoAnoAgricola = Anos[item.IdAnoAgricola].Nome;
                item.NomeDaCultura = Culturas[item.IdCultura].Nome;
                item.NomeDaFazenda = Fazendas[item.IdFazenda].Nome;
                item.NomeDaOperacao = Operacoes[item.IdOperacaoAgricola].Nome;
                item.NomeDoFornecedor = !item.IdFornecedor.HasValue ? null : Fornecedores[item.IdFornecedor.Value].Nome;
                item.NomeDoOperador = !item.IdOperador.HasValue ? null : Operadores[item.IdOperador.Value].Nome;
                item.CodigoDeFrotaDaMaquina = !item.IdMaquina.HasValue ? null : Maquinas[item.IdMaquina.Value].CodigoDeFrota;
                item.DescricaoDaMaquina = !item.IdMaquina.HasValue ? null : Maquinas[item.IdMaquina.Value].Descricao;
                item.DescricaoDoImplemento1 = !item.IdImplemento1.HasValue ? null : Implementos[item.IdImplemento1.Value].Descricao;
                item.DescricaoDoImplemento2 = !item.IdImplemento2.HasValue ? null : Implementos[item.IdImplemento2.Value].Descricao;
                item.CodigoDeFrotaDoImplemento1 = !item.IdImplemento1.HasValue ? null : Implementos[item.IdImplemento1.Value].CodigoDeFrotaDoImplemento;
                item.CodigoDeFrotaDoImplemento2 = !item.IdImplemento2.HasValue ? null : Implementos[item.IdImplemento2.Value].CodigoDeFrotaDoImplemento;
                item.LavouraDoApontamento = !item.IdLavouraDoApontamento.HasValue ? null : Lavouras[(int)item.IdLavouraDoApontamento];
                if (item.LavourasDaOrdem != null && item.LavourasDaOrdem.Any())
                    foreach (LavouraDeOrdem lavouraDaOrdem in item.LavourasDaOrdem)
                        lavouraDaOrdem.Lavoura = Lavouras[lavouraDaOrdem.IdLavoura];
                foreach (Lavoura lavoura in Lavouras.Values)
                    if (lavoura.IdVariedade != null) lavoura.Variedade = Variedades[(int)lavoura.IdVariedade];
            }
        }

        [DataContract(Name = "DC253a", Namespace = "")]
        public class Item : INotifyPropertyChanged
        {
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int IdAnoAgricola
            {
                get => idAnoAgricola;
                set
                {
                    if (idAnoAgricola == value) return;
                    idAnoAgricola = value;
                    OnPropertyChanged(nameof(IdAnoAgricola));
                }
            }

            [DataMember(Name = "B", EmitDefaultValue = false)]
            public string Safra
            {
                get => safra;
                set
                {
                    if (string.Equals(safra, value, StringComparison.Ordinal)) return;
                    safra = value;
                    OnPropertyChanged(nameof(Safra));
                }
            }

            [DataMember(Name = "C", EmitDefaultValue = false)]
            public int IdCultura
            {
                get => idCultura;
                set
                {
                    if (idCultura == value) return;
                    idCultura = value;
                    OnPropertyChanged(nameof(IdCultura));
                }
            }

            [DataMember(Name = "D", EmitDefaultValue = false)]
            public int IdFazenda
            {
                get => idFazenda;
                set
                {
                    if (idFazenda == value) return;
                    idFazenda = value;
                    OnPropertyChanged(nameof(IdFazenda));
                }
            }

            [DataMember(Name = "E", EmitDefaultValue = false)]
            public int IdOrdem
            {
                get => idOrdem;
                set
                {
                    if (idOrdem == value) return;
                    idOrdem = value;
                    OnPropertyChanged(nameof(IdOrdem));
                }
            }

            [DataMember(Name = "F", EmitDefaultValue = false)]
            public string Situacao
            {
                get => situacao;
                set
                {
                    if (string.Equals(situacao, value, StringComparison.Ordinal)) return;
                    situacao = value;
                    OnPropertyChanged(nameof(Situacao));
                }
            }

            [DataMember(Name = "G", EmitDefaultValue = false)]
            public DateTime? DataDaRealizacao
            {
                get => dataDaRealizacao;
                set
                {
                    if (dataDaRealizacao == value) return;
                    dataDaRealizacao = value.ToUtc();
                    OnPropertyChanged(nameof(DataDaRealizacao));
                }
            }

            [DataMember(Name = "H", EmitDefaultValue = false)]
            public int IdOperacaoAgricola
            {
                get => idOperacaoAgricola;
                set
                {
                    if (idOperacaoAgricola == value) return;
                    idOperacaoAgricola = value;
                    OnPropertyChanged(nameof(IdOperacaoAgricola));
                }
            }

            [DataMember(Name = "I", EmitDefaultValue = false)]
            public int? IdFornecedor
            {
                get => idFornecedor;
                set
                {
                    if (idFornecedor == value) return;
                    idFornecedor = value;
                    OnPropertyChanged(nameof(IdFornecedor));
                }
            }

            [DataMember(Name = "J", EmitDefaultValue = false)]
            public decimal AreaOrdenada
            {
                get => areaOrdenada;
                set
                {
                    if (areaOrdenada == value) return;
                    areaOrdenada = value;
                    OnPropertyChanged(nameof(AreaOrdenada));
                }
            }

            [DataMember(Name = "K", EmitDefaultValue = false)]
            public decimal AreaRealizada
            {
                get => areaRealizada;
                set
                {
                    if (areaRealizada == value) return;
                    areaRealizada = value;
                    OnPropertyChanged(nameof(HorasTrabalhadasPorHectare));
                    OnPropertyChanged(nameof(AreaRealizada));
                }
            }

            [DataMember(Name = "L", EmitDefaultValue = false)]
            public decimal HorasTrabalhadas
            {
                get => horasTrabalhadas;
                set
                {
                    if (horasTrabalhadas == value) return;
                    horasTrabalhadas = value;
                    OnPropertyChanged(nameof(HorasTrabalhadasPorHectare));
                    OnPropertyChanged(nameof(HorasTrabalhadas));
                }
            }

            [DataMember(Name = "M", EmitDefaultValue = false)]
            public int? IdOperador
            {
                get => idOperador;
                set
                {
                    if (idOperador == value) return;
                    idOperador = value;
                    OnPropertyChanged(nameof(IdOperador));
                }
            }

            [DataMember(Name = "N", EmitDefaultValue = false)]
            public int? IdMaquina
            {
                get => idMaquina;
                set
                {
                    if (idMaquina == value) return;
                    idMaquina = value;
                    OnPropertyChanged(nameof(IdMaquina));
                }
            }

            [DataMember(Name = "O", EmitDefaultValue = false)]
            public int? IdImplemento1
            {
                get => idImplemento1;
                set
                {
                    if (idImplemento1 == value) return;
                    idImplemento1 = value;
                    OnPropertyChanged(nameof(IdImplemento1));
                }
            }

            [DataMember(Name = "P", EmitDefaultValue = false)]
            public int? IdImplemento2
            {
                get => idImplemento2;
                set
                {
                    if (idImplemento2 == value) return;
                    idImplemento2 = value;
                    OnPropertyChanged(nameof(IdImplemento2));
                }
            }

            [DataMember(Name = "Q", EmitDefaultValue = false)]
            public decimal? HorimetroInicial
            {
                get => horimetroInicial;
                set
                {
                    if (horimetroInicial == value) return;
                    horimetroInicial = value;
                    OnPropertyChanged(nameof(HorimetroInicial));
                }
            }

            [DataMember(Name = "R", EmitDefaultValue = false)]
            public decimal? HorimetroFinal
            {
                get => horimetroFinal;
                set
                {
                    if (horimetroFinal == value) return;
                    horimetroFinal = value;
                    OnPropertyChanged(nameof(HorimetroFinal));
                }
            }

            [DataMember(Name = "S", EmitDefaultValue = false)]
            public int? IdLavouraDoApontamento
            {
                get => idLavouraDoApontamento;
                set
                {
                    if (idLavouraDoApontamento == value) return;
                    idLavouraDoApontamento = value;
                    OnPropertyChanged(nameof(IdLavouraDoApontamento));
                }
            }

            [DataMember(Name = "T", EmitDefaultValue = false)]
            public List<LavouraDeOrdem> LavourasDaOrdem
            {
                get => lavourasDaOrdem;
                set
                {
                    if (Equals(lavourasDaOrdem, value)) return;
                    lavourasDaOrdem = value;
                    OnPropertyChanged(nameof(LavourasDaOrdem));
                }
            }

            [DataMember(Name = "U", EmitDefaultValue = false)]
            public decimal? QuantidadeDeCombustivel
            {
                get => quantidadeDeCombustivel;
                set
                {
                    if (quantidadeDeCombustivel == value) return;
                    quantidadeDeCombustivel = value;
                    OnPropertyChanged(nameof(QuantidadeDeCombustivel));
                }
            }

            [IgnoreDataMember]
            public Lavoura LavouraDoApontamento
            {
                get => lavouraDoApontamento;
                set
                {
                    if (Equals(lavouraDoApontamento, value)) return;
                    lavouraDoApontamento = value;
                    OnPropertyChanged(nameof(LavouraDoApontamento));
                }
            }

            [IgnoreDataMember]
            public string NomeDoAnoAgricola
            {
                get => nomeDoAnoAgricola;
                set
                {
                    if (string.Equals(nomeDoAnoAgricola, value, StringComparison.Ordinal)) return;
                    nomeDoAnoAgricola = value;
                    OnPropertyChanged(nameof(NomeDoAnoAgricola));
                }
            }

            [IgnoreDataMember]
            public string NomeDaCultura
            {
                get => nomeDaCultura;
                set
                {
                    if (string.Equals(nomeDaCultura, value, StringComparison.Ordinal)) return;
                    nomeDaCultura = value;
                    OnPropertyChanged(nameof(NomeDaCultura));
                }
            }

            [IgnoreDataMember]
            public string NomeDaFazenda
            {
                get => nomeDaFazenda;
                set
                {
                    if (string.Equals(nomeDaFazenda, value, StringComparison.Ordinal)) return;
                    nomeDaFazenda = value;
                    OnPropertyChanged(nameof(NomeDaFazenda));
                }
            }

            [IgnoreDataMember]
            public string NomeDaOperacao
            {
                get => nomeDaOperacao;
                set
                {
                    if (string.Equals(nomeDaOperacao, value, StringComparison.Ordinal)) return;
                    nomeDaOperacao = value;
                    OnPropertyChanged(nameof(NomeDaOperacao));
                }
            }

            [IgnoreDataMember]
            public string NomeDoFornecedor
            {
                get => nomeDoFornecedor;
                set
                {
                    if (string.Equals(nomeDoFornecedor, value, StringComparison.Ordinal)) return;
                    nomeDoFornecedor = value;
                    OnPropertyChanged(nameof(NomeDoFornecedor));
                }
            }

            [IgnoreDataMember]
            public string NomeDoOperador
            {
                get => nomeDoOperador;
                set
                {
                    if (string.Equals(nomeDoOperador, value, StringComparison.Ordinal)) return;
                    nomeDoOperador = value;
                    OnPropertyChanged(nameof(NomeDoOperador));
                }
            }

            [IgnoreDataMember]
            public string CodigoDeFrotaDaMaquina
            {
                get => codigoDeFrotaDaMaquina;
                set
                {
                    if (string.Equals(codigoDeFrotaDaMaquina, value, StringComparison.Ordinal)) return;
                    codigoDeFrotaDaMaquina = value;
                    OnPropertyChanged(nameof(CodigoDeFrotaDaMaquina));
                }
            }

            [IgnoreDataMember]
            public string DescricaoDaMaquina
            {
                get => descricaoDaMaquina;
                set
                {
                    if (string.Equals(descricaoDaMaquina, value, StringComparison.Ordinal)) return;
                    descricaoDaMaquina = value;
                    OnPropertyChanged(nameof(DescricaoDaMaquina));
                }
            }

            [IgnoreDataMember]
            public string DescricaoDoImplemento1
            {
                get => descricaoDoImplemento1;
                set
                {
                    if (string.Equals(descricaoDoImplemento1, value, StringComparison.Ordinal)) return;
                    descricaoDoImplemento1 = value;
                    OnPropertyChanged(nameof(DescricaoDoImplemento1));
                }
            }

            [IgnoreDataMember]
            public string DescricaoDoImplemento2
            {
                get => descricaoDoImplemento2;
                set
                {
                    if (string.Equals(descricaoDoImplemento2, value, StringComparison.Ordinal)) return;
                    descricaoDoImplemento2 = value;
                    OnPropertyChanged(nameof(DescricaoDoImplemento2));
                }
            }

            [IgnoreDataMember]
            public string CodigoDeFrotaDoImplemento1
            {
                get => codigoDeFrotaDoImplemento1;
                set
                {
                    if (string.Equals(codigoDeFrotaDoImplemento1, value, StringComparison.Ordinal)) return;
                    codigoDeFrotaDoImplemento1 = value;
                    OnPropertyChanged(nameof(CodigoDeFrotaDoImplemento1));
                }
            }

            [IgnoreDataMember]
            public string CodigoDeFrotaDoImplemento2
            {
                get => codigoDeFrotaDoImplemento2;
                set
                {
                    if (string.Equals(codigoDeFrotaDoImplemento2, value, StringComparison.Ordinal)) return;
                    codigoDeFrotaDoImplemento2 = value;
                    OnPropertyChanged(nameof(CodigoDeFrotaDoImplemento2));
                }
            }

            public decimal HorasTrabalhadasPorHectare => AreaRealizada == 0 ? 0 : decimal.Round(HorasTrabalhadas / AreaRealizada, 2);

            DateTime? dataDaRealizacao;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            int idAnoAgricola;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            string safra;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            int idCultura;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            int idFazenda;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            int idOrdem;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            string situacao;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            int idOperacaoAgricola;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            int? idFornecedor;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            decimal areaOrdenada;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            decimal areaRealizada;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            decimal horasTrabalhadas;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            int? idOperador;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            int? idMaquina;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            int? idImplemento1;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            int? idImplemento2;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            decimal? horimetroInicial;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            decimal? horimetroFinal;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            int? idLavouraDoApontamento;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            List<LavouraDeOrdem> lavourasDaOrdem;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            decimal? quantidadeDeCombustivel;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            Lavoura lavouraDoApontamento;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            string nomeDoAnoAgricola;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            string nomeDaCultura;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            string nomeDaFazenda;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            string nomeDaOperacao;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            string nomeDoFornecedor;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            string nomeDoOperador;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            string codigoDeFrotaDaMaquina;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            string descricaoDaMaquina;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            string descricaoDoImplemento1;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            string descricaoDoImplemento2;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            string codigoDeFrotaDoImplemento1;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            string codigoDeFrotaDoImplemento2;

            [GeneratedCode("PropertyChanged.Fody", "4.1.0.0")]
            [field: NonSerialized]
            public event PropertyChangedEventHandler PropertyChanged;

            [GeneratedCode("PropertyChanged.Fody", "4.1.0.0"), DebuggerNonUserCode]
            protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs) => PropertyChanged?.Invoke(this, eventArgs);

            void OnPropertyChanged(string propertyName) => OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }

        public class LavouraDeOrdem
        {
            public int IdLavoura { get; set; }

            [IgnoreDataMember]
            public int IdOrdem { get; set; }

            [IgnoreDataMember]
            public Lavoura Lavoura { get; set; }
        }

        private void normalizaAnos()
        {
            IEnumerable<Ano> itensUnicosDaMaquinas = (from item in Itens group item by new { item.IdAnoAgricola, item.NomeDoAnoAgricola } into grupo select new Ano { Id = grupo.Key.IdAnoAgricola, Nome = grupo.Key.NomeDoAnoAgricola });
            Anos = itensUnicosDaMaquinas.ToDictionary(a => a.Id);
        }

        private void normalizaCulturas()
        {
            IEnumerable<Cultura> itensUnicosDaMaquinas = (from item in Itens group item by new { item.IdCultura, item.NomeDaCultura } into grupo select new Cultura { Id = grupo.Key.IdCultura, Nome = grupo.Key.NomeDaCultura });
            Culturas = itensUnicosDaMaquinas.ToDictionary(c => c.Id);
        }

        private void normalizaFazendas()
        {
            IEnumerable<Fazenda> itensUnicosDaMaquinas = (from item in Itens group item by new { item.IdFazenda, item.NomeDaFazenda } into grupo select new Fazenda { Id = grupo.Key.IdFazenda, Nome = grupo.Key.NomeDaFazenda });
            Fazendas = itensUnicosDaMaquinas.ToDictionary(f => f.Id);
        }

        private void normalizaLavouras()
        {
            Lavouras = new Dictionary<int, Lavoura>();
            foreach (Item item in Itens)
            {
                if (item.IdLavouraDoApontamento == null) continue;
                if (Lavouras.ContainsKey((int)item.IdLavouraDoApontamento)) continue;
                Lavouras.Add((int)item.IdLavouraDoApontamento, item.LavouraDoApontamento);
            }
            foreach (Item item in Itens)
            {
                if (item.LavourasDaOrdem == null || !item.LavourasDaOrdem.Any()) continue;
                foreach (LavouraDeOrdem lavouraDaOrdem in item.LavourasDaOrdem)
                {
                    if (Lavouras.ContainsKey(lavouraDaOrdem.IdLavoura)) continue;
                    Lavouras.Add(lavouraDaOrdem.IdLavoura, lavouraDaOrdem.Lavoura);
                }
            }
        }

        private void normalizaOperacoes()
        {
            IEnumerable<Operacao> itensUnicosDaMaquinas = (from item in Itens group item by new { item.IdOperacaoAgricola, item.NomeDaOperacao } into grupo select new Operacao { Id = grupo.Key.IdOperacaoAgricola, Nome = grupo.Key.NomeDaOperacao });
            Operacoes = itensUnicosDaMaquinas.ToDictionary(o => o.Id);
        }

        private void normalizaVariedades()
        {
            Variedades = new Dictionary<int, Variedade>();
            foreach (Lavoura lavoura in Lavouras.Values)
            {
                if (lavoura.IdVariedade == null) continue;
                if (Variedades.ContainsKey((int)lavoura.IdVariedade)) continue;
                Variedades.Add((int)lavoura.IdVariedade, lavoura.Variedade);
            }
        }

        private void normalizaFornecedores()
        {
            IEnumerable<Fornecedor> itensUnicosDaMaquinas = (from item in Itens where item.IdFornecedor.HasValue group item by new { IdFornecedor= item.IdFornecedor.Value, item.NomeDoFornecedor } into grupo select new Fornecedor { Id = grupo.Key.IdFornecedor, Nome = grupo.Key.NomeDoFornecedor });
            Fornecedores = itensUnicosDaMaquinas.ToDictionary(f => f.Id);
        }

        private void normalizaOperadores()
        {
            IEnumerable<Operador> itensUnicosDaMaquinas = (from item in Itens where item.IdOperador.HasValue group item by new { IdOperador = item.IdOperador.Value, item.NomeDoOperador } into grupo select new Operador { Id = grupo.Key.IdOperador, Nome = grupo.Key.NomeDoOperador });
            Operadores = itensUnicosDaMaquinas.ToDictionary(f => f.Id);
        }

        private void normalizaMaquinas()
        {
            IEnumerable<Maquina> itensUnicosDaMaquinas = (from item in Itens where item.IdMaquina.HasValue group item by new { IdMaquina = item.IdMaquina.Value, item.CodigoDeFrotaDaMaquina, item.DescricaoDaMaquina } into grupo select new Maquina { Id = grupo.Key.IdMaquina, CodigoDeFrota = grupo.Key.CodigoDeFrotaDaMaquina, Descricao = grupo.Key.DescricaoDaMaquina });
            Maquinas = itensUnicosDaMaquinas.ToDictionary(f => f.Id);
        }

        private void normalizaImplementos()
        {
            IEnumerable<Implemento> itensUnicosDaColetaDos1 = (from item in Itens where item.IdImplemento1.HasValue group item by new { IdImplemento = item.IdImplemento1.Value, item.DescricaoDoImplemento1, item.CodigoDeFrotaDoImplemento1 } into grupo select new Implemento { Id = grupo.Key.IdImplemento, Descricao = grupo.Key.DescricaoDoImplemento1, CodigoDeFrotaDoImplemento = grupo.Key.CodigoDeFrotaDoImplemento1 });
            IEnumerable<Implemento> itensUnicosDaColetaDos2 = (from item in Itens where item.IdImplemento2.HasValue group item by new { IdImplemento = item.IdImplemento2.Value, item.DescricaoDoImplemento2, item.CodigoDeFrotaDoImplemento2 } into grupo select new Implemento { Id = grupo.Key.IdImplemento, Descricao = grupo.Key.DescricaoDoImplemento2, CodigoDeFrotaDoImplemento = grupo.Key.CodigoDeFrotaDoImplemento2 });
            IEnumerable<Implemento> todosOsItensUnicosDaColeta = itensUnicosDaColetaDos1.Union(itensUnicosDaColetaDos2);
            Implementos = new Dictionary<int, Implemento>();
            foreach (Implemento implemento in todosOsItensUnicosDaColeta)
                if (!Implementos.ContainsKey(implemento.Id)) Implementos.Add(implemento.Id, implemento);
        }
    }
}
