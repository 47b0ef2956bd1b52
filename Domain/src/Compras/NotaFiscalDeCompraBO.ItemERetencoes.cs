using Constants.VO;
using DataTransfer.DTO;
using Domain.ContabilidadeGerencial;
using Domain.Estoques;
using Domain.Imobilizado;
using Infra.TypeExtension;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SqlTypes;
using System.Diagnostics;
using System.Linq;
using System.Text;

namespace Domain.Compras
{
    /// <summary>
    /// Representa uma nota fiscal.
    /// </summary>
    public partial class NotaFiscalDeCompraBO : BasicBO
    {
        /// <summary>
        /// Representa um item da nota fiscal
        /// </summary>
        public partial class Item : BasicBO, IEqualityComparer<Item>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)] private DateTime dataDaNotaFiscal;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int? idMoedaDaOrdemDeCompra;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)] private decimal valorUnitarioMedioDaOrdemDeCompra;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)] private decimal? valorLiquidoEmMoedaEstrangeira;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string numeroDoPedido;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int? idCliente;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int? idUnidadeDeMedidaDaOrdemDeCompra;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)] private decimal valorNaoReembolsavel;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)] private decimal valorPis;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)] private decimal valorPisSt;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)] private decimal valorCofins;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)] private decimal valorCofinsSt;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string cstIcmsOrigem;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string cstIcmsDestino;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string cstPis;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string cstCofins;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)] private decimal valorBcIcms;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)] private decimal valorBcIcmsSt;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)] private decimal valorBcPis;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)] private decimal valorBcPisSt;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)] private decimal valorBcCofins;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)] private decimal valorBcCofinsSt;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)] private decimal aliquotaIcms;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)] private decimal aliquotaIcmsSt;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)] private decimal aliquotaPis;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)] private decimal aliquotaPisSt;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)] private decimal aliquotaCofins;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)] private decimal aliquotaCofinsSt;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string codigoDoProduto;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)] private NotaFiscalDeCompraBO notaFiscal;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)] private ClassificacaoContabilDTO classificacaoContabil;
            /// <summary>
            /// Recupera a data do item conforme a data de emissão da nota fiscal
            /// Usada na nota de débito / crédito
            /// </summary>
            public DateTime DataDaNotaFiscal
            {
                get { return dataDaNotaFiscal; }
                set
                {
                    if (DateTime.Equals(dataDaNotaFiscal, value))
                        return;

                    dataDaNotaFiscal = value;
                    OnPropertyChanged(nameof(DataDaNotaFiscal));
                }
            }

            /// <summary>
            /// Identificador da moeda em que a ordem de compra vinculada a este item foi cotada
            /// Usada apenas quando o ítem da nota fiscal foi vinculado a um item da ordem de compra 
            /// </summary>
            public int? IdMoedaDaOrdemDeCompra
            {
                get { return idMoedaDaOrdemDeCompra; }
                set
                {
                    if (object.Equals(idMoedaDaOrdemDeCompra, value))
                        return;

                    idMoedaDaOrdemDeCompra = value;
                    OnPropertyChanged(nameof(IdMoedaDaOrdemDeCompra));
                }
            }

            /// <summary>
            /// Recupera o valor unitário da moeda em que a ordem de compra foi cotada, 
            /// na data de emissão da nota de débito / crédito
            /// </summary>
            public decimal ValorUnitarioMedioDaOrdemDeCompra
            {
                get { return valorUnitarioMedioDaOrdemDeCompra; }
                set
                {
                    if (decimal.Equals(valorUnitarioMedioDaOrdemDeCompra, value))
                        return;

                    valorUnitarioMedioDaOrdemDeCompra = value;
                    OnPropertyChanged(nameof(ValorUnitarioMedioDaOrdemDeCompra));
                }
            }

            /// <summary>
            /// Recupera o valor líquido do item em moeda estrangeira 
            /// conforme a cotação da ordem de compra para a data de emissão da nota fiscal
            /// </summary>
            public decimal? ValorLiquidoEmMoedaEstrangeira
            {
                get { return valorLiquidoEmMoedaEstrangeira; }
                set
                {
                    if (object.Equals(valorLiquidoEmMoedaEstrangeira, value))
                        return;

                    valorLiquidoEmMoedaEstrangeira = value;
                    OnPropertyChanged(nameof(ValorLiquidoEmMoedaEstrangeira));
                }
            }

            /// <summary>
            /// Recupera o número do pedido ao qual a ordem de compra pertence
            /// </summary>
            public string NumeroDoPedido
            {
                get { return numeroDoPedido; }
                set
                {
                    if (string.Equals(numeroDoPedido, value, StringComparison.Ordinal))
                        return;

                    numeroDoPedido = value;
                    OnPropertyChanged(nameof(NumeroDoPedido));
                }
            }

            /// <summary>
            /// Recupera o identificador do cliente ao qual a ordem de compra pertence
            /// </summary>
            public int? IdCliente
            {
                get { return idCliente; }
                set
                {
                    if (object.Equals(idCliente, value))
                        return;

                    idCliente = value;
                    OnPropertyChanged(nameof(IdCliente));
                }
            }

            /// <summary>
            /// Identificador da unidade de medida em que foi adquirido o item vinculado a este item
            /// Usada apenas quando o ítem da nota fiscal foi vinculado a um item da ordem de compra
            /// </summary>
            public int? IdUnidadeDeMedidaDaOrdemDeCompra
            {
                get { return idUnidadeDeMedidaDaOrdemDeCompra; }
                set
                {
                    if (object.Equals(idUnidadeDeMedidaDaOrdemDeCompra, value))
                        return;

                    idUnidadeDeMedidaDaOrdemDeCompra = value;
                    // IsVinculadoAOrdemDeCompra depends on this id, so bindings are told it
                    // changed along with the property itself.
                    OnPropertyChanged(nameof(IsVinculadoAOrdemDeCompra));
                    OnPropertyChanged(nameof(IdUnidadeDeMedidaDaOrdemDeCompra));
                }
            }

            /// <summary>
            /// Valor reembolsável do item
            /// </summary>
            public decimal ValorNaoReembolsavel
            {
                get { return valorNaoReembolsavel; }
                set
                {
                    if (decimal.Equals(valorNaoReembolsavel, value))
                        return;

                    valorNaoReembolsavel = value;
                    OnPropertyChanged(nameof(ValorNaoReembolsavel));
                }
            }

            /// <summary>
            /// Valor do pis do item 
            /// </summary>
            public decimal ValorPis
            {
                get { return valorPis; }
                set
                {
                    if (decimal.Equals(valorPis, value))
                        return;

                    valorPis = value;
                    OnPropertyChanged(nameof(ValorPis));
                }
            }

            /// <summary>
            /// Valor do pis substiuição tributária do item
            /// </summary>
            public decimal ValorPisSt
            {
                get { return valorPisSt; }
                set
                {
                    if (decimal.Equals(valorPisSt, value))
                        return;

                    valorPisSt = value;
                    OnPropertyChanged(nameof(ValorPisSt));
                }
            }

            /// <summary>
            /// Valor do cofins do item
            /// </summary>
            public decimal ValorCofins
            {
                get { return valorCofins; }
                set
                {
                    if (decimal.Equals(valorCofins, value))
                        return;

                    valorCofins = value;
                    OnPropertyChanged(nameof(ValorCofins));
                }
            }

            /// <summary>
            /// Valor do cofins substituição tributária do item
            /// </summary>
            public decimal ValorCofinsSt
            {
                get { return valorCofinsSt; }
                set
                {
                    if (decimal.Equals(valorCofinsSt, value))
                        return;

                    valorCofinsSt = value;
                    OnPropertyChanged(nameof(ValorCofinsSt));
                }
            }

            /// <summary>
            /// Recupera o cst icms (origem) do item
            /// </summary>
            public string CstIcmsOrigem
            {
                get { return cstIcmsOrigem; }
                set
                {
                    if (string.Equals(cstIcmsOrigem, value, StringComparison.Ordinal))
                        return;

                    cstIcmsOrigem = value;
                    OnPropertyChanged(nameof(CstIcmsOrigem));
                }
            }

            /// <summary>
            /// Recupera o cst icms (destino) do item
            /// </summary>
            public string CstIcmsDestino
            {
                get { return cstIcmsDestino; }
                set
                {
                    if (string.Equals(cstIcmsDestino, value, StringComparison.Ordinal))
                        return;

                    cstIcmsDestino = value;
                    // CstIcmsDestinoCompleto is built from this value, so its change is raised
                    // too.
                    OnPropertyChanged(nameof(CstIcmsDestinoCompleto));
                    OnPropertyChanged(nameof(CstIcmsDestino));
                }
            }

            /// <summary>
            /// Recupera o cst pis do item
            /// </summary>
            public string CstPis
            {
                get { return cstPis; }
                set
                {
                    if (string.Equals(cstPis, value, StringComparison.Ordinal))
                        return;

                    cstPis = value;
                    OnPropertyChanged(nameof(CstPis));
                }
            }

            /// <summary>
            /// Recupera o cst cofins do item
            /// </summary>
            public string CstCofins
            {
                get { return cstCofins; }
                set
                {
                    if (string.Equals(cstCofins, value, StringComparison.Ordinal))
                        return;

                    cstCofins = value;
                    OnPropertyChanged(nameof(CstCofins));
                }
            }

            /// <summary>
            /// Recupera o valor da base de cálculo do icms do item
            /// </summary>
            public decimal ValorBcIcms
            {
                get { return valorBcIcms; }
                set
                {
                    if (decimal.Equals(valorBcIcms, value))
                        return;

                    valorBcIcms = value;
                    OnPropertyChanged(nameof(ValorBcIcms));
                }
            }

            /// <summary>
            /// Recupera o valor da base de cálculo do icms substituto tributário do item
            /// </summary>
            public decimal ValorBcIcmsSt
            {
                get { return valorBcIcmsSt; }
                set
                {
                    if (decimal.Equals(valorBcIcmsSt, value))
                        return;

                    valorBcIcmsSt = value;
                    OnPropertyChanged(nameof(ValorBcIcmsSt));
                }
            }

            /// <summary>
            /// Recupera o valor da base de cálculo do pis do item
            /// </summary>
            public decimal ValorBcPis
            {
                get { return valorBcPis; }
                set
                {
                    if (decimal.Equals(valorBcPis, value))
                        return;

                    valorBcPis = value;
                    OnPropertyChanged(nameof(ValorBcPis));
                }
            }

            /// <summary>
            /// Recupera o valor da base de cálculo do pis substituto tributário do item
            /// </summary>
            public decimal ValorBcPisSt
            {
                get { return valorBcPisSt; }
                set
                {
                    if (decimal.Equals(valorBcPisSt, value))
                        return;

                    valorBcPisSt = value;
                    OnPropertyChanged(nameof(ValorBcPisSt));
                }
            }

            /// <summary>
            /// Recupera o valor da base de cálculo do cofins do item
            /// </summary>
            public decimal ValorBcCofins
            {
                get { return valorBcCofins; }
                set
                {
                    if (decimal.Equals(valorBcCofins, value))
                        return;

                    valorBcCofins = value;
                    OnPropertyChanged(nameof(ValorBcCofins));
                }
            }

            /// <summary>
            /// Recupera o valor da base de cálculo do cofins substituto tributário do item
            /// </summary>
            public decimal ValorBcCofinsSt
            {
                get { return valorBcCofinsSt; }
                set
                {
                    if (decimal.Equals(valorBcCofinsSt, value))
                        return;

                    valorBcCofinsSt = value;
                    OnPropertyChanged(nameof(ValorBcCofinsSt));
                }
            }

            /// <summary>
            /// Aliquota do Icms do item
            /// </summary>
            public decimal AliquotaIcms
            {
                get { return aliquotaIcms; }
                set
                {
                    if (decimal.Equals(aliquotaIcms, value))
                        return;

                    aliquotaIcms = value;
                    OnPropertyChanged(nameof(AliquotaIcms));
                }
            }

            /// <summary>
            /// Aliquota do Icms substituto tributário item
            /// </summary>
            public decimal AliquotaIcmsSt
            {
                get { return aliquotaIcmsSt; }
                set
                {
                    if (decimal.Equals(aliquotaIcmsSt, value))
                        return;

                    aliquotaIcmsSt = value;
                    OnPropertyChanged(nameof(AliquotaIcmsSt));
                }
            }

            /// <summary>
            /// Aliquota do Pis do item
            /// </summary>
            public decimal AliquotaPis
            {
                get { return aliquotaPis; }
                set
                {
                    if (decimal.Equals(aliquotaPis, value))
                        return;

                    aliquotaPis = value;
                    OnPropertyChanged(nameof(AliquotaPis));
                }
            }

            /// <summary>
            /// Aliquota do Pis substituto tributário do item
            /// </summary>
            public decimal AliquotaPisSt
            {
                get { return aliquotaPisSt; }
                set
                {
                    if (decimal.Equals(aliquotaPisSt, value))
                        return;

                    aliquotaPisSt = value;
                    OnPropertyChanged(nameof(AliquotaPisSt));
                }
            }

            /// <summary>
            /// Aliquota do Cofins do item
            /// </summary>
            public decimal AliquotaCofins
            {
                get { return aliquotaCofins; }
                set
                {
                    if (decimal.Equals(aliquotaCofins, value))
                        return;

                    aliquotaCofins = value;
                    OnPropertyChanged(nameof(AliquotaCofins));
                }
            }

            /// <summary>
            /// Aliquota do Cofins substituto tributário do item
            /// </summary>
            public decimal AliquotaCofinsSt
            {
                get { return aliquotaCofinsSt; }
                set
                {
                    if (decimal.Equals(aliquotaCofinsSt, value))
                        return;

                    aliquotaCofinsSt = value;
                    OnPropertyChanged(nameof(AliquotaCofinsSt));
                }
            }


            /// <summary>
            ///  Código do item no cliente
            /// </summary>
            public string CodigoDoProduto
            {
                get { return codigoDoProduto; }
                set
                {
                    if (string.Equals(codigoDoProduto, value, StringComparison.Ordinal))
                        return;

                    codigoDoProduto = value;
                    OnPropertyChanged(nameof(CodigoDoProduto));
                }
            }

            /// <summary>
            /// Recupera a nota à qual este item pertence
            /// </summary>
            public NotaFiscalDeCompraBO NotaFiscal
            {
                get { return notaFiscal; }
                internal set
                {
                    if (object.Equals(notaFiscal, value))
                        return;

                    notaFiscal = value;
                    OnPropertyChanged(nameof(NotaFiscal));
                }
            }

            /// <summary>
            /// Recupera a classificação contábil do item
            /// </summary>
            public ClassificacaoContabilDTO ClassificacaoContabil
            {
                get { return classificacaoContabil; }
                set
                {
                    if (object.Equals(classificacaoContabil, value))
                        return;

                    classificacaoContabil = value;
                    OnPropertyChanged(nameof(ClassificacaoContabil));
                }
            }

            // Propriedades derivadas
            /// <summary>
            /// Recupera o item de estoque ao qual este item pertence
            /// </summary>
            public ItemDeEstoqueBO ItemDeEstoque
            {
                get
                {
                    if (itemDeEstoque != null)
                        return itemDeEstoque;

                    // The stock item is looked up once and cached. A null IdItem, or a lookup that
                    // finds nothing, leaves the cache null, so the repository is queried again on
                    // every read.
                    itemDeEstoque = IdItem == null ? null : repositorio.ItensDeEstoque.Consulta(IdItem.Value);

                    if (itemDeEstoque == null)
                        return itemDeEstoque;

                    // The loaded object receives this item's repository so that its own lazy
                    // lookups can work.
                    itemDeEstoque.Repositorio = repositorio;
                    return itemDeEstoque;

                }
            }

            /// <summary>
            /// Recupera o itemDeImobilizado ao qual este item pertence
            /// </summary>
            public ItemDeImobilizadoBO ItemDeImobilizado
            {
                get
                {
                    if (itemDeImobilizado != null)
                        return itemDeImobilizado;

                    // Like ItemDeEstoque, this is cached only when found. A null result is looked
                    // up again on the next read.
                    itemDeImobilizado = idItemDeImobilizado == null ? null : repositorio.ItensDoImobilizado.Consulta(idItemDeImobilizado.Value);

                    if (itemDeImobilizado == null)
                        return null;

                    itemDeImobilizado.Repositorio = repositorio;
                    return itemDeImobilizado;
                }
            }

            /// <summary>
            /// Recupera o item da ordem de compra a que este item se refere (null sem vínculo)
            /// </summary>
            public OrdemDeCompraBO.ItemBO ItemDeOrdemDeCompra => IdItemDeOrdemDeCompra == null ? null
                : repositorio.OrdensDeCompras.ConsultaOrdemPeloIdDoItem(IdItemDeOrdemDeCompra.Value)?.Itens.FirstOrDefault(i => i.Id == IdItemDeOrdemDeCompra.Value);

            /// <summary>
            /// Recupera a unidade de medida em que foi adquirido este item
            /// </summary>
            public UnidadeDeMedidaBO UnidadeDeMedida
            {
                get
                {
                    if (unidadeDeMedida != null)
                        return unidadeDeMedida;

                    // Unit lookups that return null are not cached and are repeated on later
                    // reads. The loaded unit is not given the repository.
                    unidadeDeMedida = IdUnidade == null ? null : repositorio.UnidadesDeMedida.ConsultaUnidade(IdUnidade.Value);

                    return unidadeDeMedida;
                }
            }

            /// <summary>
            /// Recupera o CFOP do item da nota de entrada
            /// </summary>
            public CfopBO CfopEntradaBO
            {
                get
                {
                    if (cfopEntradaBO != null)
                        return cfopEntradaBO;

                    // A missing CFOP id yields null. An id that does not resolve throws instead.
                    if (cfopEntrada == null)
                        return null;

                    cfopEntradaBO = repositorio.Cfops.Consulta(cfopEntrada.Value);

                    if (cfopEntradaBO == null)
                        throw new Exception("Cfop de entrada não encontrado!");

                    cfopEntradaBO.Repositorio = repositorio;
                    return cfopEntradaBO;
                }
            }

            public LoteDeEstoqueBO Lote
            {
                get
                {
                    if (lote != null)
                        return lote;

                    if (idLote == null)
                        return null;

                    // This assumes the lot exists. A null result from ConsultaLote throws
                    // NullReferenceException on the next line.
                    lote = repositorio.LotesDeEstoque.ConsultaLote(idLote.Value);

                    // A repository already set on the lot is kept, and this item's repository is
                    // used only when none is set.
                    lote.Repositorio = lote.Repositorio ?? repositorio;

                    return lote;
                }
            }

            /// <summary>
            /// Recupera um valor indicando se a leitura do horímetro/odômetro é obrigatória
            /// ao lançar manutenções ou abastecimentos
            /// </summary>
            public bool IsHorimetroObrigatorio
            {
                get
                {
                    // This reads the system parameter on every access and is not cached.
                    return repositorio.ParametrosDeSistema.ValorDeParametroAsBool("HORIMETRO_OBRIGATORIO_MANUTENCOES");
                }
            }

            /// <summary>
            /// Recupera um valor indicando se este é um item de manutenção de veículos
            /// </summary>
            public bool IsManutencao
            {
                get
                {
                    // Destino is compared with exact, case-sensitive Portuguese text. Renaming
                    // these destination labels breaks this check and Valida.
                    return Destino == "Manutenção corretiva de ativo fixo" || Destino == "Manutenção preventiva de ativo fixo";
                }
            }

            /// <summary>
            /// Recupera um valor indicando se este é um item de abastecimento de veículos
            /// </summary>
            public bool IsAbastecimento
            {
                get
                {
                    // Fuel supply needs destination "Consumo" and a stock item whose type is fuel.
                    return Destino == "Consumo" && ItemDeEstoque != null
                                                && ItemDeEstoque.Tipo == TipoDeEstoqueVO.Combustivel;
                }
            }

            /// <summary>
            /// Recupera uma descrição para o destino do item
            /// </summary>
            public string DescricaoDoDestino
            {
                get
                {
                    string destino = string.Empty;

                    // Whitespace-only values are skipped. The destination is upper-cased, the
                    // storage location name is appended as is, and a space goes between them only
                    // when both are present.
                    if (this.Destino != null && this.Destino.Trim().Length > 0)
                        destino += Destino.ToUpper();

                    if (this.NomeDoLocalDeArmazenagem != null && this.NomeDoLocalDeArmazenagem.Trim().Length > 0)
                        destino += destino.Length > 0 ? " " + this.NomeDoLocalDeArmazenagem : this.NomeDoLocalDeArmazenagem;

                    return destino;
                }
            }

            /// <summary>
            /// Recupera a abreviatura da unidade de medida do item
            /// </summary>
            public string AbreviaturaDaUnidade
            {
                get
                {
                    return UnidadeDeMedida == null ? string.Empty : UnidadeDeMedida.Abreviatura;
                }
            }

            /// <summary>
            /// Recupera o peso em kilograma do item
            /// </summary>
            public decimal PesoEmKg
            {
                get
                {
                    // With no unit, or no kg conversion factor, the weight is 0 and no exception
                    // is raised.
                    if (UnidadeDeMedida == null || !UnidadeDeMedida.FatorDeConversaoParaKg.HasValue)
                        return 0;

                    // Example: 12.5 units with a factor of 0.333 give 4.1625, which rounds to 4.16
                    // kg.
                    return decimal.Round(this.Quantidade * UnidadeDeMedida.FatorDeConversaoParaKg.Value, 2);
                }
            }

            /// <summary>
            /// Recupera um valor indicando se este item da nota fiscal está vinculado a um item de ordem de compra
            /// </summary>
            public bool IsVinculadoAOrdemDeCompra
            {
                // The item counts as linked only when the order item, the note unit and the order
                // unit are all known. GeraEntrega needs all three.
                get { return IdItemDeOrdemDeCompra.HasValue && IdUnidade.HasValue && IdUnidadeDeMedidaDaOrdemDeCompra.HasValue; }
            }

            /// <summary>
            /// Recupera o cst de destino (cst de origem + cst de destino)
            /// </summary>
            public string CstIcmsDestinoCompleto
            {
                get
                {
                    // The stock item's origin falls back to one space and a null destination to
                    // two spaces. The concatenation therefore keeps its positions, for example
                    // origin "0" with destination "00" giving "000", or "   " when both are
                    // missing.
                    var cstOrigem = ItemDeEstoque != null && ItemDeEstoque.OrigemMercadoria != null ? ItemDeEstoque.OrigemMercadoria : " ";
                    var cstDestino = CstIcmsDestino == null ? "  " : CstIcmsDestino;

                    return cstOrigem + cstDestino;
                }
            }

            /// <summary>
            /// Recupera um valor indicando se este item está com destino estoque
            /// </summary>
            public bool IsDestinoEstoque
            {
                get { return Destino == "Estoque"; }
            }

            /// <summary>
            /// Valida os dados do item
            /// </summary>
            /// <param name="nota">Nota fiscal ao qual este item pertence</param>
            public void Valida(NotaFiscalDeCompraBO nota)
            {
                // All failed rules are gathered and thrown together in one Exception, one message
                // per line, so the user sees every problem at once.
                StringBuilder erros = new StringBuilder();

                // For stock items, an IdItem of 0 is treated as missing, the same as null.
                if (IsDestinoEstoque && (IdItem == null || IdItem == 0))
                    erros.AppendLine("Item de estoque não informado!");

                if (!IsDestinoEstoque && (Especificacoes == null || Especificacoes.Trim().Length == 0))
                    erros.AppendLine("Especificação não informada!");

                // For recurring services the reference month must be 1 to 12. Its year must fall
                // within the SqlDateTime range (1753 to 9999), so it can be stored and turned into
                // a DateTime by GeraEntrega.
                if ((nota.IsServicoRecorrente))
                {
                    if (MesDeReferencia == null)
                        erros.AppendLine("Mês de referência não informado!");
                    else
                    {
                        if (MesDeReferencia.Mes <= 0 || MesDeReferencia.Mes > 12)
                            erros.AppendLine("Mês de referência inválido!");

                        if (MesDeReferencia.Ano < System.Data.SqlTypes.SqlDateTime.MinValue.Value.Year ||
                            MesDeReferencia.Ano > System.Data.SqlTypes.SqlDateTime.MaxValue.Value.Year)
                            erros.AppendLine("Ano de referência inválido!");
                    }

                }

                if (IsDestinoEstoque && UnidadeDeMedida == null)
                    erros.AppendLine("Unidade de medida não informada!");

                // A compatible unit is either the stock item's storage unit itself or a unit whose
                // basic unit is that storage unit.
                if (IsDestinoEstoque && ItemDeEstoque != null && IdUnidade != null)
                {
                    List<int> unidadesDeMedidaCompativeis = repositorio.UnidadesDeMedida.ListaUnidades().Where(u => u.Id == ItemDeEstoque.IdUnidade || u.IdUnidadeBasica == ItemDeEstoque.IdUnidade).Select(u => u.Id).ToList();

                    if (!unidadesDeMedidaCompativeis.Contains(IdUnidade.Value))
                        erros.AppendLine("A unidade de medida informada não é compatível com a unidade de armazenagem do produto " + ItemDeEstoque.Nome + "!");
                }

                if (IsDestinoEstoque && Quantidade > 0 && ValorUnitario == 0)
                    erros.AppendLine("Valor unitário não informado!");

                // Sales returns and remittances or transfers may have a zero net value. All other
                // notes need a positive one.
                if (ValorLiquido <= 0 && !nota.IsDevolucaoDeVenda && !nota.IsRemessaOuTransferencia)
                    erros.AppendLine("Valor líquido não informado!");

                if (IsDestinoEstoque && IdLocalDeArmazenagem == null)
                    erros.AppendLine("Local de armazenagem não informado!");

                if (IsDestinoEstoque && ItemDeEstoque != null && ItemDeEstoque.ControlarEstoquePorLote
                                     && IdLote == null)
                    erros.AppendLine("Número do lote não informado!");

                if ((Destino == "Manutenção corretiva de ativo fixo" || Destino == "Manutenção preventiva de ativo fixo")
                    && IdItemDeImobilizado == null)
                    erros.AppendLine("Item do imobilizado não informado!");

                // The odometer or hour-meter reading is required only when the system parameter is
                // on and the fixed asset has a meter. Readings below 0.1 count as missing.
                if ((IsManutencao || IsAbastecimento) && IsHorimetroObrigatorio
                    && ItemDeImobilizado != null && ItemDeImobilizado.IsPossuiHorimetroOdometro
                    && LeituraHorimetro < 0.1m)
                    erros.AppendLine("Leitura do horímetro/odômetro não informada!");

                // The message reads the cached field, which the ItemDeImobilizado access just
                // before it has filled.
                if( Destino == "Consumo" && ItemDeEstoque != null && ItemDeEstoque.Tipo == TipoDeEstoqueVO.Combustivel && ItemDeImobilizado != null 
                     && !ItemDeImobilizado.ConsomeCombustivel)
                    erros.AppendLine(itemDeImobilizado.Descricao + " não consome combustivel!");

                // This uses the item's own NotaFiscal, not the nota argument, so NotaFiscal must
                // be set before Valida is called.
                if (NotaFiscal.IsCfopDeEntradaObrigatorio && CfopEntrada == null)
                    erros.AppendLine("CFOP de destino não informado!");

                if (erros.Length > 0)
                    throw new Exception(erros.ToString());
            }

            /// <summary>
            /// Calcula o valor em moeda estrangeira do item, conforme sua quantidade equivalente
            /// </summary>
            /// <param name="quantidadeEquivalente">Quantidade equivalente do item na unidade de medida da ordem de compra</param>
            /// <returns>Valor em moeda estrangeira</returns>
            public decimal CalculaValorEmMoedaEstrangeira(decimal quantidadeEquivalente)
            {
                // The result is not rounded. The caller passes the quantity already expressed in
                // the order unit.
                return quantidadeEquivalente * ValorUnitarioMedioDaOrdemDeCompra;
            }

            /// <summary>
            /// Calcula a quantidade equivalente do item, conforme a quantidade da unidade de medida a ser usada como referência
            /// </summary>
            /// <param name="unidadeDeMedidaDaNota">Unidade de medida em que o item foi adquirido (nota fiscal)</param>
            /// <param name="unidadeDeMedidaAlvo">Unidade de medida de referência (ordem de compra)</param>
            /// <returns></returns>
            public decimal CalculaQuantidadeEquivalente(UnidadeDeMedidaBO unidadeDeMedidaDaNota, UnidadeDeMedidaBO unidadeDeMedidaAlvo)
            {
                // Each quantity is first scaled by the note unit's Multiplo and then divided by
                // the target unit's Multiplo. Both steps round to 2 decimals, so the result
                // carries two roundings. Example: 3 units at Multiplo 2.5 give 7.50, and 7.50 over
                // a target Multiplo of 4 gives 1.875, which rounds to 1.88.
                decimal quantidadeEmM2 = decimal.Round(this.Quantidade * unidadeDeMedidaDaNota.Multiplo, 2);
                // Dividing here throws DivideByZeroException when the target Multiplo is 0.
                // GeraEntrega returns before calling this when its unit's Multiplo is 0, but other
                // callers must check it themselves.
                decimal quantidadeEquivalente = decimal.Round(quantidadeEmM2 / unidadeDeMedidaAlvo.Multiplo, 2);

                return quantidadeEquivalente;
            }

            /// <summary>
            /// Gera o objeto da entrega (utilizada quando este item está vinculado a um item de ordem de compra)
            /// </summary>
            /// <returns>Entrega gerada a partir dos dados deste item de nota fiscal</returns>
            public EntregaDeCompraBO GeraEntrega()
            {
                System.Diagnostics.Debug.Assert(IdItemDeOrdemDeCompra != null);

                // Even with the assert above, release builds reach this check. A missing note unit
                // or order unit also makes the item unlinked, so the .Value reads below are only
                // reached when all three ids are present.
                if (!IsVinculadoAOrdemDeCompra)
                    return null;

                UnidadeDeMedidaBO unidadeDeMedida = repositorio.UnidadesDeMedida.ConsultaUnidade(IdUnidadeDeMedidaDaOrdemDeCompra.Value);

                // A missing order unit, or one with a zero Multiplo, yields no delivery instead of
                // an exception. This keeps the division in CalculaQuantidadeEquivalente from
                // running with a zero divisor.
                if (unidadeDeMedida == null || unidadeDeMedida.Multiplo == 0)
                    return null;

                // this.UnidadeDeMedida is dereferenced without a null check. A non-null IdUnidade
                // whose lookup returns null would throw NullReferenceException inside
                // CalculaQuantidadeEquivalente.
                decimal quantidadeEquivalente = CalculaQuantidadeEquivalente(this.UnidadeDeMedida, unidadeDeMedida);

                // The unit price is the net final value divided by the equivalent quantity,
                // rounded to 4 decimals. A zero quantity falls back to the whole value. Example:
                // 100.00 over 1.88 gives 53.1915.
                EntregaDeCompraBO entrega = new EntregaDeCompraBO()
                {
                    IdOrigem = Id,
                    IdItemDeOrdemDeCompra = IdItemDeOrdemDeCompra.Value,
                    MesDeReferencia = MesDeReferencia != null ? new DateTime(MesDeReferencia.Ano, MesDeReferencia.Mes, 1) : null,
                    Origem = OrigemDeEntregaDeCompraVO.ItemDeNotaFiscalDeEntrada.Codigo,
                    PrecoUnitario = (quantidadeEquivalente == 0) ? ValorFinalLiquido : decimal.Round(ValorFinalLiquido / quantidadeEquivalente, 4),
                    Quantidade = quantidadeEquivalente,
                    Repositorio = this.repositorio
                };

                return entrega;
            }

            /// <summary>
            /// Manipulador de evento de alteração de propriedade do objeto NotaFiscalDeCompraBO
            /// </summary>
            /// <param name="sender">Objeto NotaFiscalDeCompraBO</param>
            /// <param name="e">Argumento do evento</param>
            public void NotaChanged(object sender, PropertyChangedEventArgs e)
            {
                // The owning note keeps this item's note id and repository in step when its own Id
                // or Repositorio changes. The cast assumes the sender is a NotaFiscalDeCompraBO,
                // since any other sender throws NullReferenceException.
                switch (e.PropertyName)
                {
                    case "Id":
                        IdNota = (sender as NotaFiscalDeCompraBO).Id;
                        break;
                    case "Repositorio":
                        repositorio = (sender as NotaFiscalDeCompraBO).Repositorio;
                        break;
                }
            }

            /// <summary>
            /// Items are equal when their Ids match, whatever their other values. Unsaved items
            /// that share an Id therefore compare equal.
            /// </summary>
            public bool Equals(Item item1, Item item2)
            {
                return item1.Id == item2.Id;
            }

            /// <summary>
            /// The hash is the Id itself, which matches the Id-based equality above.
            /// </summary>
            public int GetHashCode(Item item)
            {
                return item.Id;
            }
        }

        /// <summary>
        /// Representa uma retenção de impostos (pessoa jurídica) relacionada à nota fiscal
        /// </summary>
        public class Retencao : BasicBO
        {
            private int idNota;
            private string nomeDoImposto;
            private decimal percentagem;
            private decimal valor;

            /// <summary>
            /// Identificador da nota relacionada à retenção
            /// </summary>
            public int IdNota
            {
                get { return idNota; }
                set
                {
                    if (idNota == value)
                        return;

                    idNota = value;
                    OnPropertyChanged(nameof(IdNota));
                }
            }

            /// <summary>
            /// Nome do imposto
            /// </summary>
            public string NomeDoImposto
            {
                get { return nomeDoImposto; }
                set
                {
                    if (string.Equals(nomeDoImposto, value, StringComparison.Ordinal))
                        return;

                    nomeDoImposto = value;
                    OnPropertyChanged(nameof(NomeDoImposto));
                }
            }

            /// <summary>
            /// Percentagem a ser retida
            /// </summary>
            public decimal Percentagem
            {
                get { return percentagem; }
                set
                {
                    if (decimal.Equals(percentagem, value))
                        return;

                    percentagem = value;
                    OnPropertyChanged(nameof(Percentagem));
                }
            }

            /// <summary>
            /// Valor a ser retido
            /// </summary>
            public decimal Valor
            {
                get { return valor; }
                set
                {
                    if (decimal.Equals(valor, value))
                        return;

                    valor = value;
                    OnPropertyChanged(nameof(Valor));
                }
            }

            /// <summary>
            /// Gera o crédito referente ao imposto retido no Caixa a Recolher
            /// </summary>
            /// <param name="parametrosDasRetencoesDeImpostos">Parâmetros para lançamento das retenções</param>
            /// <returns>Crédito referente ao imposto retido</returns>
            public LancamentoContabilBO.Partida GeraCreditoDeImpostoRetidoARecolher(ParametrosDasRetencoesDeImpostosDTO parametrosDasRetencoesDeImpostos)
            {
                // An unknown tax name matches no case, so the parameters stay null and no entry is
                // produced.
                System.Diagnostics.Debug.Assert(NomeDoImposto != null);

                ParametrosDasRetencoesDeImpostosDTO.Parametro parametrosDoImposto = null;

                switch (NomeDoImposto)
                {
                    case "IRPJ":
                        parametrosDoImposto = parametrosDasRetencoesDeImpostos.ParametroIR;
                        break;
                    case "PIS":
                        parametrosDoImposto = parametrosDasRetencoesDeImpostos.ParametroPIS;
                        break;
                    case "COFINS":
                        parametrosDoImposto = parametrosDasRetencoesDeImpostos.ParametroCOFINS;
                        break;
                    case "CSLL":
                        parametrosDoImposto = parametrosDasRetencoesDeImpostos.ParametroCSLL;
                        break;
                    case "ISS":
                        parametrosDoImposto = parametrosDasRetencoesDeImpostos.ParametroISS;
                        break;
                    case "INSS":
                        parametrosDoImposto = parametrosDasRetencoesDeImpostos.ParametroINSS;
                        break;
                }

                // A tax with no parameters, or with an account reduced code of 0, produces no
                // entry, and callers must handle the null result.
                if (parametrosDoImposto == null || parametrosDoImposto.CodigoReduzidoDaConta == 0)
                    return null;

                // The entry history is cut to 100 characters. The whole withheld value is posted
                // as a credit to the tax's configured account and supplier.
                var partida = new LancamentoContabilBO.Partida()
                {
                    Historico = ("Retenção " + parametrosDoImposto.NomeDoTributo).LimitLength(100),
                    IdClienteFornecedor = parametrosDoImposto.IdFornecedor,
                    IdContaContabil = parametrosDoImposto.IdConta,
                    ValorCredito = this.Valor
                };

                return partida;
            }

            /// <summary>
            /// Manipulador de evento de alteração de propriedade do objeto NotaFiscalDeCompraBO
            /// </summary>
            /// <param name="sender">Objeto NotaFiscalDeCompraBO</param>
            /// <param name="e">Argumento do evento</param>
            public void NotaChanged(object sender, PropertyChangedEventArgs e)
            {
                // This keeps the withholding's note id and repository in step with the owning
                // note. The sender must be a NotaFiscalDeCompraBO.
                switch (e.PropertyName)
                {
                    case "Id":
                        IdNota = (sender as NotaFiscalDeCompraBO).Id;
                        break;

                    case "Repositorio":
                        repositorio = (sender as NotaFiscalDeCompraBO).Repositorio;
                        break;
                }
            }
        }

        /// <summary>
        /// Representa as retenções de impostos (pessoa jurídica) relacionados a uma nota fiscal
        /// </summary>
        public class RetencoesDeImpostos : BasicBO
        {
            // Propriedades editáveis
            private decimal valorDaBaseDeCalculo;
            /// <summary>
            /// The total percentage and total value are set directly. Nothing here computes them
            /// from Itens, so they can differ from the sum of the items.
            /// </summary>
            private decimal percentagemTotal;
            private decimal valorTotal;

            public decimal ValorDaBaseDeCalculo
            {
                get { return valorDaBaseDeCalculo; }
                set
                {
                    if (decimal.Equals(valorDaBaseDeCalculo, value))
                        return;

                    valorDaBaseDeCalculo = value;
                    OnPropertyChanged(nameof(ValorDaBaseDeCalculo));
                }
            }

            public decimal PercentagemTotal
            {
                get { return percentagemTotal; }
                set
                {
                    if (decimal.Equals(percentagemTotal, value))
                        return;

                    percentagemTotal = value;
                    OnPropertyChanged(nameof(PercentagemTotal));
                }
            }

            public decimal ValorTotal
            {
                get { return valorTotal; }
                set
                {
                    if (decimal.Equals(valorTotal, value))
                        return;

                    valorTotal = value;
                    OnPropertyChanged(nameof(ValorTotal));
                }
            }

            // Propriedades somente para leitura
            public List<Retencao> Itens { get; } = new List<Retencao>();
        }
    }
}
