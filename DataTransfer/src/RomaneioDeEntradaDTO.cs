using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.Serialization;
using Constants;
using Infra.TypeExtension;
using PropertyChanged;

namespace DataTransfer.DTO
{
    /// <summary>
    /// Código Data Contract: <strong>{DC041}</strong>
    /// <para>Cada Data Member possui um identificador curto com intuito de diminuir a quantidade de bytes enviado na mensagem via WebSocket.</para>
    /// </summary>
    [SuppressMessage("ReSharper", "RedundantNameQualifier")]
    [DataContract(Name = "DC041", Namespace = "")]
    public class RomaneioDeEntradaDTO : INotifyPropertyChanged
    {
        private DateTime dataDaEntrada;
        private DateTime horaDaEntrada;

        /// <summary>
        /// Descrição: Identificador único desse objeto.
        /// <para>Origem: Pega a origem.</para>
        /// </summary>
        [DataMember(Name = "A", EmitDefaultValue = false)]
        public int Id { get; set; }

        /// <summary>
        /// Descrição: Utilizada para implementar a concorrência otimista: Quando um registro é carregado, 
        /// o timestamp carregado tem seu valor guardado na variável.
        /// Quando há a operação de alteração deste registro, 
        /// é enviado junto com a instrução update a cláusula where onde este campo é verificado contra o recem-alterado, 
        /// parando a operação caso o registro tenha sido alterado por outro processador e retornando ao
        /// cliente a mensagem "{A13}".
        /// <para>Origem: Sempre definido pelo Processador.</para>
        /// </summary>
        [DataMember(Name = "B", EmitDefaultValue = false)]
        public byte[] TimeStamp { get; set; }

        /// <summary>
        /// Descrição: Data em que foi efetuada a entrada.
        /// <para>Origem: Pega a origem.</para>
        /// </summary>
        [DataMember(Name = "C", EmitDefaultValue = false)]
        public DateTime DataDaEntrada
        {
            get
            {
                return dataDaEntrada;
            }
            set
            {
                if (dataDaEntrada == value)
                    return;

                dataDaEntrada = DateTime.SpecifyKind(value, DateTimeKind.Utc);
            }
        }

        /// <summary>
        /// Descrição: Hora em que foi efetuada a entrada.
        /// <para>Origem: Pega a origem.</para>
        /// </summary>
        [DataMember(Name = "D", EmitDefaultValue = false)]
        public DateTime HoraDaEntrada
        {
            get
            {
                return horaDaEntrada;
            }
            set
            {
                if (horaDaEntrada == value)
                    return;

                horaDaEntrada = DateTime.SpecifyKind(value, DateTimeKind.Utc);
            }
        }

        /// <summary>
        /// Descrição: Identificador do Local de Armazenagem onde está sendo armazenado o produto pesado.
        /// <para>Origem: Pega a origem.</para>
        /// </summary>
        [DataMember(Name = "E", EmitDefaultValue = false)]
        public int IdLocalDeArmazenagem { get; set; }

        /// <summary>
        /// Descrição: Identificador da Pesagem relacionada à esse romaneio.
        /// <para>Origem: Pega a origem.</para>
        /// </summary>
        [DataMember(Name = "F", EmitDefaultValue = false)]
        public int? IdPesagem { get; set; }

        /// <summary>
        /// Descrição: Descrição da Pesagem, que é a chave natural dessa tabela.
        /// <para>Origem: Pega a origem.</para>
        /// </summary>
        [DataMember(Name = "G", EmitDefaultValue = false)]
        public string DescricaoDaPesagem { get; set; }

        /// <summary>
        /// Descrição: Número da placa de identificação do veículo de transporte.
        /// <para>Origem: Pega a origem.</para>
        /// </summary>
        [DataMember(Name = "H", EmitDefaultValue = false)]
        public string PlacaDoVeiculo1 { get; set; }

        /// <summary>
        /// Descrição: Número da placa de identificação do veículo de transporte, caso exista segunda.
        /// <para>Origem: Pega a origem.</para>
        /// </summary>
        [DataMember(Name = "I", EmitDefaultValue = false)]
        public string PlacaDoVeiculo2 { get; set; }

        /// <summary>
        /// Descrição: Nome do motorista que está entregando o produto.
        /// <para>Origem: Pega a origem.</para>
        /// </summary>
        [DataMember(Name = "J", EmitDefaultValue = false)]
        public string NomeDoMotorista { get; set; }

        /// <summary>
        /// Descrição: Identificador da variedade a ser armazenada.
        /// <para>Origem: Pega a origem.</para>
        /// </summary>
        [DataMember(Name = "K", EmitDefaultValue = false)]
        public int IdItemDeEstoque { get; set; }

        /// <summary>
        /// Descrição: Informações sobre Lote. Não utilizar Id de Lote, para esse caso utilizar IdItemDeEstoque
        /// <para>Origem: Pega a origem.</para>
        /// </summary>
        [DataMember(Name = "K1", EmitDefaultValue = false)]
        public LoteDTO Lote { get; set; }

        /// <summary>
        /// Descrição: Identificador do Ano Agrícola a que a venda pertence. Origem: Pega a origem. A descoberta do ano agrícola relacionado à esse objeto é efetuado com base na DataDeSaida do objeto.
        /// <para>Origem: Pega a origem. </para>
        /// </summary>
        [DataMember(Name = "L", EmitDefaultValue = false)]
        public int IdAnoAgricola { get; set; }

        /// <summary>
        /// Descrição: Ano Agrícola Formatado
        /// <para>Origem: Pega a origem. </para>
        /// </summary>
        [DataMember(Name = "L1", EmitDefaultValue = false)]
        public string AnoFormatado { get; set; }

        /// <summary>
        /// Descrição: Safra do veículo de transporte.
        /// <para>Origem: Pega a origem.</para>
        /// </summary>
        [DataMember(Name = "M", EmitDefaultValue = false)]
        public string Safra { get; set; }

        /// <summary>
        /// Descrição: Tipo da entidade originária do produto que está sendo entregue.
        /// <para>Origem: Pega a origem.</para>
        /// </summary>
        [DataMember(Name = "N", EmitDefaultValue = false)]
        public string TipoDeOrigem { get; set; }

        /// <summary>
        /// Descrição: Identificador da entidade originária do produto que está sendo entregue, caso o TipoDeOrigem seja uma lavoura.
        /// <para>Origem: Pega a origem.</para>
        /// </summary>
        [DataMember(Name = "O", EmitDefaultValue = false)]
        public int? IdLavoura { get; set; }

        /// <summary>
        /// Descrição: Identificador da entidade originária do produto que está sendo entregue, caso o TipoDeOrigem seja uma fazenda.
        /// <para>Origem: Pega a origem.</para>
        /// </summary>
        [DataMember(Name = "P", EmitDefaultValue = false)]
        public int? IdFazenda { get; set; }

        /// <summary>
        /// Descrição: Identificador da entidade originária do produto que está sendo entregue, caso o TipoDeOrigem seja um produtor.
        /// <para>Origem: Pega a origem.</para>
        /// </summary>
        [DataMember(Name = "Q", EmitDefaultValue = false)]
        public int? IdProdutor { get; set; }

        /// <summary>
        /// Descrição: Nome do produtor, caso o TipoDeOrigem seja um produtor.
        /// <para>Origem: Pega a origem.</para>
        /// </summary>
        [DataMember(Name = "R", EmitDefaultValue = false)]
        public string NomeDoProdutor { get; set; }

        /// <summary>
        /// Descrição: Número do romaneio na origem, caso o TipoDeOrigem seja um produtor.
        /// <para>Origem: Pega a origem.</para>
        /// </summary>
        [DataMember(Name = "S", EmitDefaultValue = false)]
        public int? NumeroRomaneioOrigem { get; set; }

        /// <summary>
        /// Descrição: Número da Nota Fiscal na origem, caso o TipoDeOrigem seja um produtor.
        /// <para>Origem: Pega a origem.</para>
        /// </summary>
        [DataMember(Name = "T", EmitDefaultValue = false)]
        public string NumeroNotaFiscalOrigem { get; set; }

        /// <summary>
        /// Descrição: Identificador da Tabela de Classificacao para poder efetuar os descontos contextuais.
        /// <para>Origem: Pega a origem.</para>
        /// </summary>
        [DataMember(Name = "U", EmitDefaultValue = false)]
        public int? IdTabelaDeClassificacao { get; set; }

        /// <summary>
        /// Descrição: Identificador do Usuário que incluiu a entrada no sistema.
        /// <para>Origem: Pega a origem.</para>
        /// </summary>
        [DataMember(Name = "V", EmitDefaultValue = false)]
        public int IdUsuario { get; set; }

        /// <summary>
        /// Descrição: Peso Bruto do Veículo, após a Pesagem.
        /// <para>Origem: Pega a origem.</para>
        /// </summary>
        [DataMember(Name = "X", EmitDefaultValue = false)]
        public int PesoBruto { get; set; }

        /// <summary>
        /// Descrição: Peso do Veículo, sem a carga, após a Pesagem.
        /// <para>Origem: Pega a origem.</para>
        /// </summary>
        [DataMember(Name = "Y", EmitDefaultValue = false)]
        public int Tara { get; set; }

        /// <summary>
        /// Descrição: Peso Líquido da Carga Transportada, após a Pesagem.
        /// <para>Origem: Pega a origem.</para>
        /// </summary>
        [DataMember(Name = "Z", EmitDefaultValue = false)]
        public int PesoLiquido { get; set; }

        /// <summary>
        /// Descrição: Peso do Descontos que estão sendo apontados contextualmente nos metadados enviados pelo cliente, após a Pesagem. Representa o somatório de todos os PesoDesconto dos objetos do tipo Desconto que se relacionam com este objeto.
        /// <para>Origem: Pega a origem.</para>
        /// </summary>
        [DataMember(Name = "a", EmitDefaultValue = false)]
        public int PesoDesconto { get; set; }

        /// <summary>
        /// Descrição: Peso da Carga Transportada, após a Pesagem, com o Desconto de Peso aplicado.
        /// <para>Origem: Pega a origem.</para>
        /// </summary>
        [DataMember(Name = "b", EmitDefaultValue = false)]
        public int PesoLimpoESeco { get; set; }

        /// <summary>
        /// Descrição: Observações diversas para registrar no Romaneio que não se enquadram nos anteriores.
        /// <para>Origem: Pega a origem.</para>
        /// </summary>
        [DataMember(Name = "c", EmitDefaultValue = false)]
        public string Observacoes { get; set; }

        /// <summary>
        /// Descrição: Valor unitário do débito referente à entrada.
        /// <para>Origem: Pega a origem.</para>
        /// </summary>
        [DataMember(Name = "d", EmitDefaultValue = false)]
        public decimal ValorUnitario { get; set; }

        /// <summary>
        /// Descrição: Nome do Local de Armazenagem onde está sendo armazenado o produto pesado.
        /// <para>Origem: Pega a origem.</para>
        /// </summary>
        [DataMember(Name = "e", EmitDefaultValue = false)]
        public string NomeDoLocalDeArmazenagem { get; set; }

        /// <summary>
        /// Descrição: Nome da variedade a ser armazenada.
        /// <para>Origem: Pega a origem.</para>
        /// </summary>
        [DataMember(Name = "f", EmitDefaultValue = false)]
        public string NomeDoItemDeEstoque { get; set; }

        /// <summary>
        /// Descrição: Identificador da Transportadora que é responsável por prestar o serviço de frete.
        /// <para>Origem: Pega a origem.</para>
        /// </summary>
        [DataMember(Name = "i", EmitDefaultValue = false)]
        public int? IdTransportadora { get; set; }

        /// <summary>
        /// Descrição: Número do conhecimento gerado pela transportadora, que é um documento necessário para trafegar produtos agrícolas dentro do território brasileiro.
        /// <para>Origem: Pega a origem.</para>
        /// </summary>
        [DataMember(Name = "k", EmitDefaultValue = false)]
        public string NumeroDoConhecimento { get; set; }

        /// <summary>
        /// Descrição: Peso da carga que a transportadora levou em consideração para calcular o custo de frete.
        /// <para>Origem: Pega a origem.</para>
        /// </summary>
        [DataMember(Name = "l", EmitDefaultValue = false)]
        public int PesoBaseFrete { get; set; }

        /// <summary>
        /// Descrição: Valor referente ao frete a ser pago à transportadora.
        /// <para>Origem: Pega a origem.</para>
        /// </summary>
        [DataMember(Name = "m", EmitDefaultValue = false)]
        public decimal FretePorTonelada { get; set; }

        /// <summary>
        /// Descrição: Valor bruto do custo de frete.
        /// <para>Origem: Pega a origem.</para>
        /// </summary>
        [DataMember(Name = "n", EmitDefaultValue = false)]
        public decimal ValorBrutoFrete { get; set; }

        /// <summary>
        /// Descrição: Peso que será considerado como base para desconto com base na umidade no caso de descontar o frete e contribuição no Funder.
        /// <para>Origem: Pega a origem.</para>
        /// </summary>
        [DataMember(Name = "o", EmitDefaultValue = false)]
        public int PesoBaseDescontoFrete { get; set; }

        /// <summary>
        /// Descrição: Preço que será considerado como base para o desconto com base na umidade no caso de descontar o frete e contribuição do Funder. Esse valor pode ser maior ou menor do que o ValorUnitario dos romaneios.
        /// <para>Origem: Pega a origem.</para>
        /// </summary>
        [DataMember(Name = "p", EmitDefaultValue = false)]
        public decimal PrecoReferenciaDescontoFrete { get; set; }

        /// <summary>
        /// Descrição: Valor do desconto a ser realizado sobre o valor do frete.
        /// <para>Origem: Pega a origem.</para>
        /// </summary>
        [DataMember(Name = "q", EmitDefaultValue = false)]
        public decimal ValorDescontoFrete { get; set; }

        /// <summary>
        /// Descrição: Valor líquido do custo de frete.
        /// <para>Origem: Pega a origem.</para>
        /// </summary>
        [DataMember(Name = "r", EmitDefaultValue = false)]
        public decimal ValorLiquidoFrete { get; set; }

        /// <summary>
        /// Descrição: Data do último fechamento realizado no débito de frete. Caso tenha feito algum fechamento, os novos débitos criados devem possuir data posterior à essa data, independente da data de entrada dos débitos.
        /// <para>Origem: Pega a origem.</para>
        /// </summary>
        [DataMember(Name = "s", EmitDefaultValue = false)]
        public DateTime? DataFechamentoFrete { get; set; }

        /// <summary>
        /// Descrição: Conta de débito contábil do saldo devedor do custo de frete.
        /// <para>Origem: Pega a origem.</para>
        /// </summary>
        [DataMember(Name = "t", EmitDefaultValue = false)]
        public int? IdContaDebitoFrete { get; set; }

        /// <summary>
        /// Descrição: Descrição da conta de débito.
        /// <para>Origem: Pega a origem.</para>
        /// </summary>
        [DataMember(Name = "u", EmitDefaultValue = false)]
        public string DescricaoDaContaDebitoFrete { get; set; }

        /// <summary>
        /// Descrição: Centro de custos para controle gerencial do custo de frete.
        /// <para>Origem: Pega a origem.</para>
        /// </summary>
        [DataMember(Name = "v", EmitDefaultValue = false)]
        public int? IdCentroDeCustoFrete { get; set; }

        /// <summary>
        /// Descrição: Nome do Centro de custos para controle gerencial do custo de frete.
        /// <para>Origem: Pega a origem.</para>
        /// </summary>
        [DataMember(Name = "w", EmitDefaultValue = false)]
        public string NomeDoCentroDeCustoFrete { get; set; }

        /// <summary>
        /// Descrição: Identifica se a determinação de umidade foi por Método método estufa ou hidrômetro elétrico.
        /// <para>Origem: Pega a origem.</para>
        /// </summary>
        [DataMember(Name = "x", EmitDefaultValue = false)]
        public int? IdDeterminacaoDeUmidade { get; set; }

        /// <summary>
        /// Descrição: Identificador da Variável do Peso Líquido que corresponde ao cálculo com base na determinação de umidade. Caso o romaneio não tenha umidade, o valor PMS será null.
        /// <para>Origem: Pega a origem.</para>
        /// </summary>
        [DataMember(Name = "a6", EmitDefaultValue = false)]
        public int? PMSUmido { get; set; }

        /// <summary>
        /// Descrição: Identificador da Variável do Peso Líquido que corresponde ao cálculo com base no peso.
        /// <para>Origem: Pega a origem.</para>
        /// </summary>
        [DataMember(Name = "a7", EmitDefaultValue = false)]
        public int? PMSSeco { get; set; }

        /// <summary>
        /// Descrição: Indica se o associado declarou que o grão é intacta ou não.
        /// <para>Origem: Pega a origem.</para>
        /// </summary>
        [DataMember(Name = "a8", EmitDefaultValue = false)]
        public bool DeclarouSojaIntacta { get; set; }

        /// <summary>
        /// Descrição: Número do teste de verificação com base no kit de verificação de Soja Intacta.
        /// <para>Origem: Pega a origem.</para>
        /// </summary>
        [DataMember(Name = "a9", EmitDefaultValue = false)]
        public string NumeroTesteSojaIntacta { get; set; }

        /// <summary>
        /// Descrição: Indica se o teste de verificação com base no kit de verificação de Soja Intacta foi positivo ou não.
        /// <para>Origem: Pega a origem.</para>
        /// </summary>
        [DataMember(Name = "a10", EmitDefaultValue = false)]
        public bool TesteSojaIntactaPositivo { get; set; }

        /// <summary>
        /// Descrição: Informado sobre a quantidade de containers que acompanham a carga.
        /// <para>Origem: Pega a origem.</para>
        /// </summary>
        [DataMember(Name = "a11", EmitDefaultValue = false)]
        public int? NumeroDeContentores { get; set; }

        /// <summary>
        /// Descrição: Informado sobre o peso líquido do container que acompanha a carga, caso seja armazenado em seco.
        /// <para>Origem: Pega a origem.</para>
        /// </summary>
        [DataMember(Name = "a12", EmitDefaultValue = false)]
        public decimal? PesoPorContentor { get; set; }

        /// <summary>
        /// Descrição: Peso de descarte com base em critérios pré-limpeza.
        /// <para>Origem: Pega a origem.</para>
        /// </summary>
        [DataMember(Name = "a13", EmitDefaultValue = false)]
        public decimal QuantidadeDescartePreLimpeza { get; set; }

        /// <summary>
        /// Descrição: Peso de descarte com base em critérios da colheita.
        /// <para>Origem: Pega a origem.</para>
        /// </summary>
        [DataMember(Name = "a14", EmitDefaultValue = false)]
        public decimal QuantidadeDescarteDeColheita { get; set; }

        /// <summary>
        /// Descrição: Peso de descarte com base em critérios do armazenamento do produto.
        /// <para>Origem: Pega a origem.</para>
        /// </summary>
        [DataMember(Name = "a15", EmitDefaultValue = false)]
        public decimal QuantidadeDescarteDeEmbalamento { get; set; }

        /// <summary>
        /// Descrição: Descontos que serão feitos sobre produtos armazenados por associados com base nas informações do ano agrícola ou informações realtime.
        /// <para>Origem: Pega a origem.</para>
        /// </summary>
        [DataMember(Name = "a16", EmitDefaultValue = false)]
        public List<Desconto> Descontos { get; set; }

        /// <summary>
        /// Calculas the pms seco.
        /// </summary>
        public void CalculaPMSSeco()
        {
            if (PMSUmido == null)
            {
                PMSSeco = null;
                return;
            }
            if (PMSUmido == 0)
            {
                PMSSeco = 0;
                return;
            }

            var descontoDeUmidade = Descontos?.FirstOrDefault(d => d.NomeDoParametro.ToUpper() == "UMIDADE");
            if (descontoDeUmidade == null || descontoDeUmidade.PercentagemDesconto == 0)
            {
                PMSSeco = PMSUmido;
                return;
            }

            var pesoDesconto = (int)decimal.Round(PMSUmido.Value * (descontoDeUmidade.PercentagemDesconto / 100.0M), 0);
            PMSSeco = PMSUmido - pesoDesconto;
        }

        /// <summary>
        /// Copias the specified origem.
        /// </summary>
        /// <param name="origem">The origem.</param>
        /// <param name="destino">The destino.</param>
        public static void Copia(RomaneioDeEntradaDTO origem, RomaneioDeEntradaDTO destino)
        {
            destino.AnoFormatado = origem.AnoFormatado;
            destino.DataDaEntrada = origem.DataDaEntrada;
            destino.DataFechamentoFrete = origem.DataFechamentoFrete;
            destino.DeclarouSojaIntacta = origem.DeclarouSojaIntacta;
            destino.DescricaoDaContaDebitoFrete = origem.DescricaoDaContaDebitoFrete;
            destino.DescricaoDaPesagem = origem.DescricaoDaPesagem;
            destino.FretePorTonelada = origem.FretePorTonelada;
            destino.HoraDaEntrada = origem.HoraDaEntrada;
            destino.Id = origem.Id;
            destino.IdAnoAgricola = origem.IdAnoAgricola;
            destino.IdCentroDeCustoFrete = origem.IdCentroDeCustoFrete;
            destino.IdContaDebitoFrete = origem.IdContaDebitoFrete;
            destino.IdDeterminacaoDeUmidade = origem.IdDeterminacaoDeUmidade;
            destino.IdFazenda = origem.IdFazenda;
            destino.IdItemDeEstoque = origem.IdItemDeEstoque;
            destino.IdLavoura = origem.IdLavoura;
            destino.IdLocalDeArmazenagem = origem.IdLocalDeArmazenagem;
            destino.IdPesagem = origem.IdPesagem;
            destino.IdProdutor = origem.IdProdutor;
            destino.IdTabelaDeClassificacao = origem.IdTabelaDeClassificacao;
            destino.IdTransportadora = origem.IdTransportadora;
            destino.IdUsuario = origem.IdUsuario;
            destino.NomeDoCentroDeCustoFrete = origem.NomeDoCentroDeCustoFrete;
            destino.NomeDoItemDeEstoque = origem.NomeDoItemDeEstoque;
            destino.NomeDoLocalDeArmazenagem = origem.NomeDoLocalDeArmazenagem;
            destino.NomeDoMotorista = origem.NomeDoMotorista;
            destino.NomeDoProdutor = origem.NomeDoProdutor;
            destino.NumeroDoConhecimento = origem.NumeroDoConhecimento;
            destino.Lote = origem.Lote?.Clona();
            destino.NumeroNotaFiscalOrigem = origem.NumeroNotaFiscalOrigem;
            destino.NumeroRomaneioOrigem = origem.NumeroRomaneioOrigem;
            destino.NumeroTesteSojaIntacta = origem.NumeroTesteSojaIntacta;
            destino.Observacoes = origem.Observacoes;
            destino.PMSSeco = origem.PMSSeco;
            destino.PMSUmido = origem.PMSUmido;
            destino.PesoBaseDescontoFrete = origem.PesoBaseDescontoFrete;
            destino.PesoBaseFrete = origem.PesoBaseFrete;
            destino.NumeroDeContentores = origem.NumeroDeContentores;
            destino.PesoPorContentor = origem.PesoPorContentor;
            destino.PesoBruto = origem.PesoBruto;
            destino.PesoDesconto = origem.PesoDesconto;
            destino.PesoLimpoESeco = origem.PesoLimpoESeco;
            destino.PesoLiquido = origem.PesoLiquido;
            destino.PlacaDoVeiculo1 = origem.PlacaDoVeiculo1;
            destino.PlacaDoVeiculo2 = origem.PlacaDoVeiculo2;
            destino.PrecoReferenciaDescontoFrete = origem.PrecoReferenciaDescontoFrete;
            destino.QuantidadeDescarteDeColheita = origem.QuantidadeDescarteDeColheita;
            destino.QuantidadeDescarteDeEmbalamento = origem.QuantidadeDescarteDeEmbalamento;
            destino.QuantidadeDescartePreLimpeza = origem.QuantidadeDescartePreLimpeza;
            destino.Safra = origem.Safra;
            destino.Tara = origem.Tara;
            destino.TesteSojaIntactaPositivo = origem.TesteSojaIntactaPositivo;
            destino.TimeStamp = origem.TimeStamp;
            destino.TipoDeOrigem = origem.TipoDeOrigem;
            destino.ValorBrutoFrete = origem.ValorBrutoFrete;
            destino.ValorDescontoFrete = origem.ValorDescontoFrete;
            destino.ValorLiquidoFrete = origem.ValorLiquidoFrete;
            destino.ValorUnitario = origem.ValorUnitario;
            destino.Descontos = new List<Desconto>();

            if (origem.Descontos == null) return;

            foreach (var d in origem.Descontos)
            {
                destino.Descontos.Add(d.Clona());
            }
        }

        /// <summary>
        /// Clonas this instance.
        /// </summary>
        /// <returns>
        /// RomaneioDeEntradaDTO.
        /// </returns>
        public RomaneioDeEntradaDTO Clona()
        {
            var o = new RomaneioDeEntradaDTO();

            Copia(this, o);

            return o;
        }

        /// <summary>
        /// Removes the fixacoes de descontos.
        /// </summary>
        public void RemoveFixacoesDeDescontos()
        {
            if (Descontos == null) return;

            foreach (Desconto d in Descontos)
            {
                d.IsDescontoFixado = false;
            }
        }

        /// <summary>
        /// Descrição: Extrai do romaneio os campos que podem ser alterados quando o romaneio 
        /// for utilizado em uma operação que poderá ser revertida. 
        /// Por exemplo: Se o comprador vier a requisitar um romaneio de origem, é possível alterar os campos de origem.
        /// Mas não é possível alterar os campos de destino, pois esses são essenciais para calcular o estoque.
        /// </summary>
        /// <returns>
        /// ApenasNumerosDosDocumentos.
        /// </returns>
        public DocumentosDeRomaneioDTO ExtraiNumerosDosDocumentos()
        {
            var o = new DocumentosDeRomaneioDTO
            {
                Id = this.Id,
                NumeroNotaFiscalOrigem = NumeroNotaFiscalOrigem,
                NumeroRomaneioOrigem = NumeroRomaneioOrigem
            };

            return o;
        }

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        [GeneratedCode("PropertyChanged.Fody", "4.1.0.0")]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the <see cref="E:PropertyChanged" /> event.
        /// </summary>
        /// <param name="eventArgs">The <see cref="PropertyChangedEventArgs"/> instance containing the event data.</param>
        [SuppressMessage("ReSharper", "InvocationIsSkipped")]
        [GeneratedCode("PropertyChanged.Fody", "4.1.0.0")]
        [DebuggerNonUserCode]
        protected void RaisePropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            PropertyChanged?.Invoke(this, eventArgs);
        }

        /// <summary>
        /// Código Data Contract: <strong>{DC042}</strong>
        /// <para>Cada Data Member possui um identificador curto com intuito de diminuir a quantidade de bytes enviado na mensagem via WebSocket.</para>
        /// </summary>
        [DataContract(Name = "DC042", Namespace = "")]
        public class Desconto : INotifyPropertyChanged
        {
            /// <summary>
            /// Descrição: Identificador único desse objecto.
            /// <para>Origem: Pega a origem.</para>
            /// </summary>
            [DataMember(Name = "A")]
            public int Id { get; set; }

            /// <summary>
            /// Descrição: Identificador do romaneio a que esse desconto pertence.
            /// <para>Origem: Pega a origem.</para>
            /// </summary>
            [DataMember(Name = "B")]
            public int IdRomaneio { get; set; }

            /// <summary>
            /// Descrição: Identificador da variável que determina o desconto.
            /// <para>Origem: Pega a origem.</para>
            /// </summary>
            [DataMember(Name = "C")]
            public int IdVariavel { get; set; }

            /// <summary>
            /// Descrição: Nome parâmetro que determina o desconto.
            /// <para>Origem: Pega a origem.</para>
            /// </summary>
            [DataMember(Name = "D")]
            public string NomeDoParametro { get; set; }

            /// <summary>
            /// Descrição: Peso em gramas à base do cálculo.
            /// <para>Origem: Pega a origem.</para>
            /// </summary>
            [DataMember(Name = "E")]
            public int PesoBase { get; set; }

            /// <summary>
            /// Descrição: Percentagem observada na análise de classificação.
            /// <para>Origem: Pega a origem.</para>
            /// </summary>
            [DataMember(Name = "F")]
            public decimal PercentagemObservada { get; set; }

            /// <summary>
            /// Descrição: Percentagem descontada.
            /// <para>Origem: Pega a origem.</para>
            /// </summary>
            [DataMember(Name = "G")]
            public decimal PercentagemDesconto { get; set; }

            /// <summary>
            /// Descrição: Peso descontado em gramas.
            /// <para>Origem: Pega a origem.</para>
            /// </summary>
            [DataMember(Name = "H")]
            public int PesoDesconto { get; set; }

            /// <summary>
            /// Descrição: Indica se o desconto desse objecto está fixado
            /// <para>Origem: Pega a origem.</para>
            /// </summary>
            [DataMember(Name = "I")]
            public bool IsDescontoFixado { get; set; }

            /// <summary>
            /// Descrição: Tipo do desconto.
            /// <para>Origem: Pega a origem.</para>
            /// </summary>
            [IgnoreDataMember]
            public string Tipo { get; set; }

            /// <summary>
            /// Copias the specified origem.
            /// </summary>
            /// <param name="origem">The origem.</param>
            /// <param name="destino">The destino.</param>
            public static void Copia(Desconto origem, Desconto destino)
            {
                destino.Id = origem.Id;
                destino.IdRomaneio = origem.IdRomaneio;
                destino.IdVariavel = origem.IdVariavel;
                destino.IsDescontoFixado = origem.IsDescontoFixado;
                destino.NomeDoParametro = origem.NomeDoParametro;
                destino.PercentagemDesconto = origem.PercentagemDesconto;
                destino.PercentagemObservada = origem.PercentagemObservada;
                destino.PesoBase = origem.PesoBase;
                destino.PesoDesconto = origem.PesoDesconto;
                destino.Tipo = origem.Tipo;
            }

            /// <summary>
            /// Clonas this instance.
            /// </summary>
            /// <returns>
            /// Desconto.
            /// </returns>
            public Desconto Clona()
            {
                var o = new Desconto();

                Copia(this, o);

                return o;
            }

            /// <summary>
            /// Occurs when a property value changes.
            /// </summary>
            [GeneratedCode("PropertyChanged.Fody", "4.1.0.0")]
            public event PropertyChangedEventHandler PropertyChanged;

            /// <summary>
            /// Raises the <see cref="E:PropertyChanged" /> event.
            /// </summary>
            /// <param name="eventArgs">The <see cref="PropertyChangedEventArgs"/> instance containing the event data.</param>
            [GeneratedCode("PropertyChanged.Fody", "4.1.0.0")]
            [SuppressMessage("ReSharper", "InvocationIsSkipped")]
            [DebuggerNonUserCode]
            protected void RaisePropertyChanged(PropertyChangedEventArgs eventArgs)
            {
                PropertyChanged?.Invoke(this, eventArgs);
            }
        }

        /// <summary>
        /// Código Data Contract: <strong>{DC042a}</strong>
        /// <para>Cada Data Member possui um identificador curto com intuito de diminuir a quantidade de bytes enviado na mensagem via WebSocket.</para>
        /// </summary>
        [SuppressMessage("ReSharper", "RedundantNameQualifier")]
        [DataContract(Name = "DC042a", Namespace = "")]
        public class LoteDTO
        {
            private DateTime? dataDeValidade;

            /// <summary>
            /// Descrição: Identificador único desse objeto.
            /// <para>Origem: Pega a origem.</para>
            /// </summary>
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Id { get; set; }

            /// <summary>
            /// Descrição: Utilizada para implementar a concorrência otimista: 
            /// Quando um registro é carregado, o timestamp carregado tem seu valor guardado na variável.
            /// Quando há a operação de alteração deste registro, 
            /// é enviado junto com a instrução update a cláusula where onde este campo é verificado contra o recem-alterado, 
            /// parando a operação caso o registro tenha sido alterado por outro processador e retornando 
            /// ao cliente a mensagem "{A13}".
            /// <para>Origem: Sempre definido pelo Processador.</para>
            /// </summary>
            [DataMember(Name = "B", EmitDefaultValue = false)]
            public byte[] TimeStamp { get; set; }

            /// <summary>
            /// Descrição: Número de identificação do lote.
            /// <para>Origem: Pega a origem.</para>
            /// </summary>
            [DataMember(Name = "C", EmitDefaultValue = false)]
            public string Numero { get; set; }

            /// <summary>
            /// Descrição: Data de validade do lote, no caso de produtos como sementes, fungicidas e herbicidas.
            /// <para>Origem: Pega a origem.</para>
            /// </summary>
            [DataMember(Name = "D", EmitDefaultValue = false)]
            public DateTime? DataDeValidade
            {
                get => dataDeValidade;
                set => dataDeValidade = value.ToUtc();
            }

            /// <summary>
            /// Copias the specified origem.
            /// </summary>
            /// <param name="origem">The origem.</param>
            /// <param name="destino">The destino.</param>
            public static void Copia(LoteDTO origem, LoteDTO destino)
            {
                destino.DataDeValidade = origem.DataDeValidade;
                destino.Id = origem.Id;
                destino.Numero = origem.Numero;
                destino.TimeStamp = origem.TimeStamp?.ToArray();
            }

            /// <summary>
            /// Clonas this instance.
            /// </summary>
            /// <returns>
            /// LoteDTO.
            /// </returns>
            public LoteDTO Clona()
            {
                var o = new LoteDTO();

                Copia(this, o);

                return o;
            }
        }
    }
}
