/*
 * Holds a billable item whose property setters raise change notifications, also for the derived
 * and lazily loaded properties that depend on them. Related objects such as the customer, payer,
 * contract, order, business unit and revenue account are fetched on first read through the
 * inherited repositorio and cached. Changing the matching id clears the cache so the next read
 * fetches again. The operation methods check the current Situacao and Origem, write the new
 * values, and then store the caller's TimeStamp. Segmenta first compares that stamp with the
 * current one.
 */
using Infra.TypeExtension;
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Domain.Vendas
{
    /// <summary>
    /// Each public scalar property wraps a private field, and each setter exits early when the
    /// value is unchanged. Notification names are property names, so a change to one value can also
    /// refresh properties computed from it, such as ValorTotalAjustado and IsFaturado.
    /// </summary>
    public class FaturavelBO : BasicBO
    {
        /// <summary>
        /// This attribute only hides the backing field from debugger variable views. The fields
        /// without it, such as idCliente, still appear there next to their properties.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int idEmpresa;

        /// <summary>
        /// The equality check comes first, so assigning the current value sends no
        /// NotificaPropriedadeAlterada call at all.
        /// </summary>
        public int IdEmpresa { get { return idEmpresa; } set { if (idEmpresa == value) return; idEmpresa = value; this.NotificaPropriedadeAlterada("IdEmpresa"); } }

        private int idCliente;

        /// <summary>
        /// Setting cliente to null drops the cached customer, so the next Cliente read queries the
        /// repository with the new id. Cliente is notified before IdCliente.
        /// </summary>
        public int IdCliente { get { return idCliente; } set { if(idCliente == value) return; idCliente = value; cliente = null; this.NotificaPropriedadeAlterada("Cliente"); this.NotificaPropriedadeAlterada("IdCliente"); } }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string origem;

        /// <summary>
        /// OrdemDeServico is notified because its getter returns null unless Origem equals the
        /// order-of-service text. This setter does not clear the cached ordemDeServico; only
        /// IdOrigem does that.
        /// </summary>
        public string  Origem { get { return origem; } set { if (string.Equals(origem, value, StringComparison.Ordinal)) return; origem = value; this.NotificaPropriedadeAlterada("OrdemDeServico"); this.NotificaPropriedadeAlterada("Origem"); } }

        private int idOrigem;

        /// <summary>
        /// Clearing ordemDeServico makes the next OrdemDeServico read fetch the order for the new
        /// idOrigem.
        /// </summary>
        public int IdOrigem { get { return idOrigem; } set { if(idOrigem == value) return; idOrigem = value; ordemDeServico = null; this.NotificaPropriedadeAlterada("OrdemDeServico"); this.NotificaPropriedadeAlterada("IdOrigem"); } }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string descricao;

        public string Descricao { get { return descricao; } set { if (string.Equals(descricao, value, StringComparison.Ordinal)) return; descricao = value; this.NotificaPropriedadeAlterada("Descricao"); } }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal quantidade;

        public decimal Quantidade { get { return quantidade; } set { if (decimal.Equals(quantidade, value)) return; quantidade = value; this.NotificaPropriedadeAlterada("Quantidade"); } }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string unidadeDeMedida;

        public string UnidadeDeMedida { get { return unidadeDeMedida; } set { if (string.Equals(unidadeDeMedida, value, StringComparison.Ordinal)) return; unidadeDeMedida = value; this.NotificaPropriedadeAlterada("UnidadeDeMedida"); } }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal valorUnitario;

        public decimal ValorUnitario { get { return valorUnitario; } set { if (decimal.Equals(valorUnitario, value)) return; valorUnitario = value; this.NotificaPropriedadeAlterada("ValorUnitario"); } }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal valorTotal;

        /// <summary>
        /// ValorTotalAjustado is computed from ValorTotal, so listeners bound to it are told to
        /// re-read it as well.
        /// </summary>
        public decimal ValorTotal { get { return valorTotal; } set { if (decimal.Equals(valorTotal, value)) return; valorTotal = value; this.NotificaPropriedadeAlterada("ValorTotalAjustado"); this.NotificaPropriedadeAlterada("ValorTotal"); } }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime dataDeVencimento;

        public DateTime DataDeVencimento { get { return dataDeVencimento; } set { if (DateTime.Equals(dataDeVencimento, value)) return; dataDeVencimento = value; this.NotificaPropriedadeAlterada("DataDeVencimento"); } }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? idItemDeNotaFiscal;

        /// <summary>
        /// Nullable.Equals treats two nulls as equal and a null against a value as different. For
        /// example, null to 5 notifies, but null to null does not.
        /// </summary>
        public int? IdItemDeNotaFiscal { get { return idItemDeNotaFiscal; } set { if (Nullable.Equals(idItemDeNotaFiscal, value)) return; idItemDeNotaFiscal = value; this.NotificaPropriedadeAlterada("IdItemDeNotaFiscal"); } }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? idItemDeRecibo;

        public int? IdItemDeRecibo { get { return idItemDeRecibo; } set { if (Nullable.Equals(idItemDeRecibo, value)) return; idItemDeRecibo = value; this.NotificaPropriedadeAlterada("IdItemDeRecibo"); } }

        private int idSacado;

        /// <summary>
        /// This follows the same rule as IdCliente: the cached payer is dropped and Sacado is
        /// notified, so AlteraSacado also causes a fresh lookup on the next read.
        /// </summary>
        public int IdSacado { get { return idSacado; } set { if (idSacado == value) return; idSacado = value; sacado = null; this.NotificaPropriedadeAlterada("Sacado"); this.NotificaPropriedadeAlterada("IdSacado"); } }

        private int? idContrato;

        /// <summary>
        /// With a nullable id, moving from null to a value, or back to null, also resets the cached
        /// contract.
        /// </summary>
        public int? IdContrato { get { return idContrato; } set { if (Nullable.Equals(idContrato, value)) return; idContrato = value; contrato = null; this.NotificaPropriedadeAlterada("Contrato"); this.NotificaPropriedadeAlterada("IdContrato"); } }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int idServico;

        public int IdServico { get { return idServico; } set { if (idServico == value) return; idServico = value; this.NotificaPropriedadeAlterada("IdServico"); } }

        private int idUnidadeDeNegocio;

        public int IdUnidadeDeNegocio { get { return idUnidadeDeNegocio; } set { if(idUnidadeDeNegocio == value) return; idUnidadeDeNegocio = value; unidadeDeNegocio = null; this.NotificaPropriedadeAlterada("UnidadeDeNegocio"); this.NotificaPropriedadeAlterada("IdUnidadeDeNegocio"); } }

        private int idContaDeReceita;

        public int IdContaDeReceita { get { return idContaDeReceita; } set { if(idContaDeReceita == value) return; idContaDeReceita = value; contaDeReceita = null; this.NotificaPropriedadeAlterada("ContaDeReceita"); this.NotificaPropriedadeAlterada("IdContaDeReceita"); } }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string situacao;

        /// <summary>
        /// IsFaturado compares Situacao with a fixed text, so every status change also notifies it.
        /// </summary>
        public string Situacao { get { return situacao; } set { if (string.Equals(situacao, value, StringComparison.Ordinal)) return; situacao = value; this.NotificaPropriedadeAlterada("IsFaturado"); this.NotificaPropriedadeAlterada("Situacao"); } }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal saldoFaturamentoAntecipado;

        public decimal SaldoFaturamentoAntecipado { get { return saldoFaturamentoAntecipado; } set { if (decimal.Equals(saldoFaturamentoAntecipado, value)) return; saldoFaturamentoAntecipado = value; this.NotificaPropriedadeAlterada("SaldoFaturamentoAntecipado"); } }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal? valorMateriais;

        public decimal? ValorMateriais { get { return valorMateriais; } set { if (Nullable.Equals(valorMateriais, value)) return; valorMateriais = value; this.NotificaPropriedadeAlterada("ValorMateriais"); } }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal? valorServicos;

        public decimal? ValorServicos { get { return valorServicos; } set { if (Nullable.Equals(valorServicos, value)) return; valorServicos = value; this.NotificaPropriedadeAlterada("ValorServicos"); } }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string numeroDaNotaDeEmpenho;

        public string NumeroDaNotaDeEmpenho { get { return numeroDaNotaDeEmpenho; } set { if (string.Equals(numeroDaNotaDeEmpenho, value, StringComparison.Ordinal)) return; numeroDaNotaDeEmpenho = value; this.NotificaPropriedadeAlterada("NumeroDaNotaDeEmpenho"); } }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string numeroDaDotacao;

        public string NumeroDaDotacao { get { return numeroDaDotacao; } set { if (string.Equals(numeroDaDotacao, value, StringComparison.Ordinal)) return; numeroDaDotacao = value; this.NotificaPropriedadeAlterada("NumeroDaDotacao"); } }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string nomeDoDepartamento;

        public string NomeDoDepartamento { get { return nomeDoDepartamento; } set { if (string.Equals(nomeDoDepartamento, value, StringComparison.Ordinal)) return; nomeDoDepartamento = value; this.NotificaPropriedadeAlterada("NomeDoDepartamento"); } }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string nomeDaUnidade;

        public string NomeDaUnidade { get { return nomeDaUnidade; } set { if (string.Equals(nomeDaUnidade, value, StringComparison.Ordinal)) return; nomeDaUnidade = value; this.NotificaPropriedadeAlterada("NomeDaUnidade"); } }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string nomeDoCentroDeCustos;

        public string NomeDoCentroDeCustos { get { return nomeDoCentroDeCustos; } set { if (string.Equals(nomeDoCentroDeCustos, value, StringComparison.Ordinal)) return; nomeDoCentroDeCustos = value; this.NotificaPropriedadeAlterada("NomeDoCentroDeCustos"); } }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string placaOuIdentificacao;

        public string PlacaOuIdentificacao { get { return placaOuIdentificacao; } set { if (string.Equals(placaOuIdentificacao, value, StringComparison.Ordinal)) return; placaOuIdentificacao = value; this.NotificaPropriedadeAlterada("PlacaOuIdentificacao"); } }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime? dataDeCriacao;

        public DateTime? DataDeCriacao { get { return dataDeCriacao; } set { if (Nullable.Equals(dataDeCriacao, value)) return; dataDeCriacao = value; this.NotificaPropriedadeAlterada("DataDeCriacao"); } }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal valorAjuste;

        /// <summary>
        /// ValorTotalAjustado is notified too, because it adds this adjustment to ValorTotal.
        /// </summary>
        public decimal ValorAjuste { get { return valorAjuste; } set { if (decimal.Equals(valorAjuste, value)) return; valorAjuste = value; this.NotificaPropriedadeAlterada("ValorTotalAjustado"); this.NotificaPropriedadeAlterada("ValorAjuste"); } }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string observacoes;

        public string Observacoes { get { return observacoes; } set { if (string.Equals(observacoes, value, StringComparison.Ordinal)) return; observacoes = value; this.NotificaPropriedadeAlterada("Observacoes"); } }

        private ContabilidadeGerencial.ContaContabilBO contaDeReceita;
        /// <summary>
        /// This is read-only. The cached object can only be replaced by changing IdContaDeReceita,
        /// which nulls the field.
        /// </summary>
        public ContabilidadeGerencial.ContaContabilBO ContaDeReceita
        {
            get
            {
                if (contaDeReceita != null) return contaDeReceita;
                // There is no guard for a zero id here, unlike Contrato. Whatever ConsultaConta
                // returns for idContaDeReceita is used, and a null result throws below.
                contaDeReceita = repositorio.ContasContabeis.ConsultaConta(idContaDeReceita);
                if (contaDeReceita == null) throw new Exception("Conta contábil não encontrada!");
                // The loaded account keeps its own repository if it already has one. It takes this
                // item's repositorio only when its own is null.
                contaDeReceita.Repositorio = contaDeReceita.Repositorio ?? repositorio;
                return contaDeReceita;
            }
        }

        private ContabilidadeGerencial.UnidadeDeNegocioBO unidadeDeNegocio;
        public ContabilidadeGerencial.UnidadeDeNegocioBO UnidadeDeNegocio
        {
            get
            {
                if (unidadeDeNegocio != null) return unidadeDeNegocio;
                // The same pattern applies here: fetch by idUnidadeDeNegocio, throw when nothing
                // comes back, and fill in the repository only when it is missing.
                unidadeDeNegocio = repositorio.UnidadesDeNegocio.ConsultaUnidade(idUnidadeDeNegocio);
                if (unidadeDeNegocio == null) throw new Exception("Unidade de negócio não encontrada!");
                unidadeDeNegocio.Repositorio = unidadeDeNegocio.Repositorio ?? repositorio;
                return unidadeDeNegocio;
            }
        }

        private Servicos.ContratoDeServicosBO contrato;
        public Servicos.ContratoDeServicosBO Contrato
        {
            get
            {
                if (contrato != null) return contrato;
                // A missing or zero contract id returns null without caching anything, so each
                // read repeats this check. A non-zero id that matches no contract throws instead.
                if (!idContrato.HasValue || idContrato == 0) return null;
                contrato = repositorio.ContratosDeServicos.ConsultaContrato(idContrato.Value);
                if (contrato == null) throw new Exception("Contrato não encontrado!");
                contrato.Repositorio = contrato.Repositorio ?? repositorio;
                return contrato;
            }
        }

        private Compras.OrdemDeServicoFrotasBO ordemDeServico;
        public Compras.OrdemDeServicoFrotasBO OrdemDeServico
        {
            get
            {
                if (ordemDeServico != null) return ordemDeServico;
                // The comparison uses string ==, which is exact and case-sensitive. Any other
                // Origem, including null, yields null and leaves the cache empty.
                if (Origem != "Ordem de serviço") return null;
                ordemDeServico = repositorio.OrdensDeServicosFrotas.ConsultaOrdem(idOrigem);
                // The exception text includes idOrigem, so the missing order can be identified.
                if (ordemDeServico == null) throw new Exception($"Ordem de serviço {idOrigem} não encontrada!");
                ordemDeServico.Repositorio = ordemDeServico.Repositorio ?? repositorio;
                return ordemDeServico;
            }
        }

        private Financeiro.ClienteFornecedorBO cliente;
        public Financeiro.ClienteFornecedorBO Cliente
        {
            get
            {
                if (cliente != null) return cliente;
                // Cliente and Sacado use the same ClientesFornecedores lookup, but each has its
                // own id and cache. They can be different records, or the same record loaded
                // twice.
                cliente = repositorio.ClientesFornecedores.Consulta(idCliente);
                if (cliente == null) throw new Exception("Cliente não encontrado!");
                cliente.Repositorio = cliente.Repositorio ?? repositorio;
                return cliente;
            }
        }

        private Financeiro.ClienteFornecedorBO sacado;
        public Financeiro.ClienteFornecedorBO Sacado
        {
            get
            {
                if(sacado != null) return sacado;
                // The payer is not checked for a zero id. Any id that the lookup cannot resolve
                // throws here.
                sacado = repositorio.ClientesFornecedores.Consulta(idSacado);
                if (sacado == null) throw new Exception("Sacado não encontrado!");
                sacado.Repositorio = sacado.Repositorio ?? repositorio;
                return sacado;
            }
        }

        /// <summary>
        /// This is computed on every read and is not stored. For example, ValorTotal 100 plus
        /// ValorAjuste -15 gives 85.
        /// </summary>
        public decimal ValorTotalAjustado { get { return ValorTotal + ValorAjuste; } }

        /// <summary>
        /// This is an exact ordinal match, so "faturado" in lowercase is false.
        /// </summary>
        public bool IsFaturado { get { return Situacao == "Faturado"; } }

        /// <summary>
        /// Values go through the destination's setters, so destino raises notifications and drops
        /// its cached related objects wherever an id differs. Id and TimeStamp are copied too, so
        /// destino carries the same identity and version as origem. No cached related object and no
        /// repository is copied.
        /// </summary>
        public static void Copia(FaturavelBO origem, FaturavelBO destino)
        {
            destino.DataDeVencimento = origem.DataDeVencimento;
            destino.Descricao = origem.Descricao;
            destino.Id = origem.Id;
            destino.IdCliente = origem.IdCliente;
            destino.IdContaDeReceita = origem.IdContaDeReceita;
            destino.IdContrato = origem.IdContrato;
            destino.IdEmpresa = origem.IdEmpresa;
            destino.IdItemDeNotaFiscal = origem.IdItemDeNotaFiscal;
            destino.IdItemDeRecibo = origem.IdItemDeRecibo;
            destino.IdOrigem = origem.IdOrigem;
            destino.IdSacado = origem.IdSacado;
            destino.IdServico = origem.IdServico;
            destino.IdUnidadeDeNegocio = origem.IdUnidadeDeNegocio;
            destino.Origem = origem.Origem;
            destino.Quantidade = origem.Quantidade;
            destino.SaldoFaturamentoAntecipado = origem.SaldoFaturamentoAntecipado;
            destino.Situacao = origem.Situacao;
            destino.TimeStamp = origem.TimeStamp;
            destino.UnidadeDeMedida = origem.UnidadeDeMedida;
            destino.ValorMateriais = origem.ValorMateriais;
            destino.ValorServicos = origem.ValorServicos;
            destino.ValorTotal = origem.ValorTotal;
            destino.ValorUnitario = origem.ValorUnitario;
            destino.NumeroDaNotaDeEmpenho = origem.NumeroDaNotaDeEmpenho;
            destino.NumeroDaDotacao = origem.NumeroDaDotacao;
            destino.NomeDoDepartamento = origem.NomeDoDepartamento;
            destino.NomeDaUnidade = origem.NomeDaUnidade;
            destino.NomeDoCentroDeCustos = origem.NomeDoCentroDeCustos;
            destino.PlacaOuIdentificacao = origem.PlacaOuIdentificacao;
            destino.DataDeCriacao = origem.DataDeCriacao;
            destino.Observacoes = origem.Observacoes;
            destino.ValorAjuste = origem.ValorAjuste;
        }

        /// <summary>
        /// The new instance receives only the scalar values from Copia. Its lazy properties start
        /// uncached, and Copia sets no repository on it.
        /// </summary>
        public FaturavelBO Clona()
        {
            var copia = new FaturavelBO();
            Copia(this, copia);
            return copia;
        }

        /// <summary>
        /// This splits the item in two. The instance itself takes segment 0, and a copy with
        /// cleared Id and TimeStamp takes segment 1. Both are returned in that order. It needs at
        /// least two segments, because fewer makes the indexing throw, and segments after the
        /// second are ignored.
        /// </summary>
        public List<FaturavelBO> Segmenta(DataTransfer.DTO.SegmentosDeFaturavelDTO segmentos)
        {
            if (Origem != "Ordem de serviço") throw new Exception("Operação permitida apenas para itens originados em ordens de serviços!");
            // This is an optimistic version check. ConvertToInt must give the same number for the
            // caller's stamp and the current one, or the split is refused before anything changes.
            if (segmentos.TimeStamp.ConvertToInt() != TimeStamp.ConvertToInt()) throw new Exception("Registro recém alterado por outro usuário. Atualize a tela e realize a operação novamente!");
            // The stamp is stored before cloning, but the clone's stamp is nulled right
            // afterwards, so only this instance keeps it.
            TimeStamp = segmentos.TimeStamp;
            // Cloning happens before either adapta call, so item2 starts from the original,
            // unsplit values.
            var item2 = Clona();
            // The copy drops this record's Id and version, so it is not mistaken for the original
            // item.
            item2.Id = 0;
            item2.TimeStamp = null;
            adapta(segmentos.Segmentos[0], this);
            adapta(segmentos.Segmentos[1], item2);
            return new List<FaturavelBO>() { this, item2 };
        }

        /// <summary>
        /// The adjustment replaces any earlier ValorAjuste rather than adding to it. A second call
        /// with 20 after a first call with 10 leaves ValorAjuste at 20.
        /// </summary>
        public void AjustaValor(DataTransfer.DTO.AjusteDeValorDeFaturavelDTO ajuste)
        {
            if (Origem != "Ordem de serviço") throw new Exception("Operação permitida apenas para ordens de serviços!");
            // The item is blocked only when it is both "Faturado" and linked to a nota fiscal
            // item. A "Faturado" item whose IdItemDeNotaFiscal is null can still be adjusted.
            if (Situacao == "Faturado" && IdItemDeNotaFiscal.HasValue) throw new Exception("Operação não permitida para serviços já faturados!");

            ValorAjuste = ajuste.ValorAjuste;
            // The text is appended, so earlier notes are kept. It starts with a space, and if
            // Observacoes was null, the result is just this sentence with its leading space.
            Observacoes += $" Justificativa do ajuste de valor em {DateTime.Today:dd/MM/yyyy}: {ajuste.Justificativa}";
            TimeStamp = ajuste.TimeStamp;
        }

        /// <summary>
        /// This checks whether the move from the current Situacao is allowed, then stores the new
        /// status and stamp. A target that is not listed in the switch passes with no check at all.
        /// </summary>
        public void AlteraSituacao(string situacao, byte[] timeStamp)
        {
            switch (situacao)
            {
                // Every listed target except "Faturado" uses the same two guards. The first blocks
                // a "Faturado" item that has a nota fiscal item, and the second blocks any
                // "Compensado" item.
                case "Faturamento autorizado":
                    if (Situacao == "Faturado" && IdItemDeNotaFiscal.HasValue) throw new Exception("Operação não permitida para serviços já faturados!");
                    if (Situacao == "Compensado") throw new Exception("Operação não permitida para serviços com faturamento antecipado!");
                    break;
                case "Aguardando encaminhamento":
                    if (Situacao == "Faturado" && IdItemDeNotaFiscal.HasValue) throw new Exception("Operação não permitida para serviços já faturados!");
                    if (Situacao == "Compensado") throw new Exception("Operação não permitida para serviços com faturamento antecipado!");
                    break;
                case "Aguardando autorização":
                    if (Situacao == "Faturado" && IdItemDeNotaFiscal.HasValue) throw new Exception("Operação não permitida para serviços já faturados!");
                    if (Situacao == "Compensado") throw new Exception("Operação não permitida para serviços com faturamento antecipado!");
                    break;
                case "Recebido por adiantamento":
                    if (Situacao == "Faturado" && IdItemDeNotaFiscal.HasValue) throw new Exception("Operação não permitida para serviços já faturados!");
                    if (Situacao == "Compensado") throw new Exception("Operação não permitida para serviços com faturamento antecipado!");
                    break;
                // Re-invoicing is allowed even when IdItemDeNotaFiscal is set. Only a "Compensado"
                // current status stops it. For example, moving from "Faturado" to "Faturado"
                // succeeds.
                case "Faturado":
                    if (Situacao == "Compensado") throw new Exception("Operação não permitida para serviços com faturamento antecipado!");
                    break;
                // Cancelling follows the same rule as the other targets. A "Faturado" item with
                // IdItemDeNotaFiscal null can still be cancelled.
                case "Cancelado":
                    if (Situacao == "Faturado" && IdItemDeNotaFiscal.HasValue) throw new Exception("Operação não permitida para serviços já faturados!");
                    if (Situacao == "Compensado") throw new Exception("Operação não permitida para serviços com faturamento antecipado!");
                    break;
            }
            // The status is written only after the switch, so a rejected change leaves both
            // Situacao and TimeStamp as they were.
            Situacao = situacao;
            TimeStamp = timeStamp;
        }

        /// <summary>
        /// This uses the same guards as most status changes. When it passes, the IdSacado setter
        /// discards the cached payer.
        /// </summary>
        public void AlteraSacado(int idSacado, byte[] timeStamp)
        {
            if (Situacao == "Faturado" && IdItemDeNotaFiscal.HasValue) throw new Exception("Operação não permitida para serviços já faturados!");
            if (Situacao == "Compensado") throw new Exception("Operação não permitida para serviços com faturamento antecipado!");
            IdSacado = idSacado;
            TimeStamp = timeStamp;
        }

        /// <summary>
        /// There are no status guards here, so the due date can change in any Situacao.
        /// </summary>
        public void AlteraVencimento(DateTime dataDeVencimento, byte[] timeStamp)
        {
            DataDeVencimento = dataDeVencimento;
            TimeStamp = timeStamp;
        }

        public void AlteraObservacoes(DataTransfer.DTO.ObservacoesDeFaturavelDTO observacoes)
        {
            // The whole text is replaced, unlike AjustaValor, which appends to it.
            Observacoes = observacoes.Texto;
            TimeStamp = observacoes.TimeStamp;
        }


        /// <summary>
        /// This writes one segment's due date, status and values onto an item. Quantidade and
        /// ValorUnitario keep the values they had before.
        /// </summary>
        private void adapta(DataTransfer.DTO.SegmentosDeFaturavelDTO.Segmento segmento, FaturavelBO bo)
        {
            bo.DataDeVencimento = segmento.DataDeVencimento;
            bo.Situacao = segmento.Situacao;
            bo.ValorMateriais = segmento.ValorMateriais;
            bo.ValorServicos = segmento.ValorServicos;
            bo.ValorTotal = segmento.ValorTotal;
            // The existing nota fiscal link survives only when the segment's status is "Faturado".
            // Any other status clears it, whatever the item had before.
            bo.IdItemDeNotaFiscal = segmento.Situacao == "Faturado" ? bo.IdItemDeNotaFiscal : null;
        }
    }
}
