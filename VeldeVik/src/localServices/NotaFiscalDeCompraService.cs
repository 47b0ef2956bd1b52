using DataAccess.Context;
using Domain.Compras;
using Domain.interfaces;
using Constants.VO;
using DataTransfer.DTO;
using Domain.Estoques;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VeldeVik.localServices
{
    /// <summary>
    /// Saves a supplier invoice with everything that hangs on it, through the repository passed
    /// in, so the caller's transaction covers it all. The caller commits.
    /// </summary>
    public class NotaFiscalDeCompraService
    {
        private readonly IRepositorio repositorio;

        public NotaFiscalDeCompraService(IRepositorio repositorio)
        {
            this.repositorio = repositorio;
        }

        /// <summary>
        /// Writes the invoice from the DTO (a new one when its Id is 0), then the receipts it
        /// covers, its stock entries, its accounting entry, its withheld-tax payables, its
        /// deliveries against purchase orders and its reimbursable expense on a debit note. Stock
        /// and accounting are made anew on every save, replacing what an earlier save made.
        /// </summary>
        public IdentificadorDTO SalvaNota(NotaFiscalDeCompraDTO notaDTO)
        {
            var nota = notaDTO.Id == 0 ? new NotaFiscalDeCompraBO() : repositorio.NotasFiscaisDeCompra.ConsultaNota(notaDTO.Id, repositorio);
            if (nota == null) throw new Exception("Nota fiscal não encontrada!");

            // The user of the session that opened this working unit is the one the entries are
            // made for.
            var idUsuario = SessionController.GetSession(WorkingUnit.SessionId).Usuario.Id;

            nota.Repositorio = repositorio;
            nota.Atualiza(notaDTO);
            nota.Valida();
            repositorio.NotasFiscaisDeCompra.SalvaNota(nota);
            repositorio.SubmitChanges();

            foreach (var cupom in nota.AcobertaCuponsFiscais(notaDTO))
                repositorio.NotasFiscaisDeCompra.SalvaNota(cupom);

            var movimentosAntigos = repositorio.MovimentosDeEstoque.ListaMovimentos("NotaFiscalDeFornecedor", nota.Id);
            var movimentosNovos = nota.GeraMovimentosDeEstoque(idUsuario, false);
            repositorio.MovimentosDeEstoque.ExcluiMovimentos("NotaFiscalDeFornecedor", nota.Id);
            repositorio.MovimentosDeEstoque.SalvaMovimentos(movimentosNovos);
            var todosOsMovimentos = new List<MovimentoDeEstoqueBO>();
            todosOsMovimentos.AddRange(movimentosAntigos);
            todosOsMovimentos.AddRange(movimentosNovos);
            if (todosOsMovimentos.Any()) repositorio.SaldosDeEstoque.Valida(todosOsMovimentos);
            repositorio.SubmitChanges();

            // The entry keeps the id of the invoice's earlier entry, so saving it replaces that
            // one. ContabilizaNota gives null for an incomplete entry that the user may leave
            // unbooked.
            var lancamento = nota.ContabilizaNota(idUsuario);
            if (lancamento != null) repositorio.LancamentosContabeis.Salva(lancamento);
            repositorio.SubmitChanges();

            nota.AtualizaContasAPagarDeImpostosRetidos();

            repositorio.EntregasDeCompras.ExcluiEntregasDaNota(nota.Id);
            var entregas = nota.GeraEntregas();
            foreach (var entrega in entregas)
                repositorio.EntregasDeCompras.Salva(entrega);
            repositorio.SubmitChanges();
            // Both checks read the deliveries just saved: recurring services against the month's
            // forecast, other entries (when the parameter asks) against the ordered quantities.
            if (nota.TipoDeEntrada == TipoDeEntradaVO.ServicosRecorrentes) nota.VerificaOrdensDeComprasDeServicosRecorrentes();
            else if (nota.IsValidarNotaContraOrdemDeCompra) nota.VerificaQuantidadesDaOrdemDeCompra();

            if (nota.IdNotaDeDebito != null && nota.IdNotaDeDebito > 0 && lancamento != null)
            {
                var notaDeDebito = repositorio.NotasDeDebito.ConsultaNota(nota.IdNotaDeDebito.Value);
                if (notaDeDebito == null) throw new Exception("Nota de débito não encontrada!");
                notaDeDebito.Repositorio = repositorio;
                notaDeDebito.LancaDespesaAReembolsar(nota);
                repositorio.NotasDeDebito.SalvaNota(notaDeDebito);
            }
            repositorio.SubmitChanges();

            return nota.Identificador;
        }
    }
}
