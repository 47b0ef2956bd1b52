/*
 * Reads, lists, saves and deletes financing contracts with their instalment rows. Reads project
 * contract rows into business objects, then pass them through carrega, which loads all their
 * instalments in one more query. SalvaContrato writes the contract fields and reconciles the
 * stored instalment rows against the BO's list by Id. ExcluiContrato removes the instalments and
 * then the contract. A separate listing joins company and lender names into proxy objects.
 */
using DataAccess.Entity;
using DataTransfer.Proxy;
using Domain.Financeiro;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Financing contracts with their instalments. Saving and deleting queue the writes for the
    /// caller's SubmitChanges: a new contract's Id goes to its instalments through the BOs'
    /// change events, and from them to the rows still waiting to be inserted.
    /// </summary>
    public class ContratoDeFinanciamentoRepository : RepositoryBase, IContratoDeFinanciamentoRepository
    {
        /// <summary>
        /// A deferred query shared by the readers; the filters they add run in the database.
        /// </summary>
        private IQueryable<ContratoDeFinanciamentoBO> QueryContratos
        {
            get
            {
                return from c in Db.GetTable<ContratoDeFinanciamentoEntity>()
                       select new ContratoDeFinanciamentoBO
                       {
                           Id = c.Id,
                           TimeStamp = c.TimeStamp,
                           IdEmpresa = c.IdEmpresa,
                           IdFornecedor = c.IdFornecedor,
                           IdMoeda = c.IdMoeda,
                           IdTaxaReferencial = c.IdTaxaReferencial,
                           IdUnidadeDeNegocio = c.IdUnidadeDeNegocio,
                           IdCategoria = c.IdCategoria,
                           ValorTomado = c.ValorTomado,
                           DataDaContratacao = c.DataDaContratacao,
                           NumeroDoContrato = c.NumeroDoContrato,
                           Objeto = c.Objeto,
                           NumeroDeParcelas = c.NumeroDeParcelas,
                           Carencia = c.Carencia,
                           PagaJurosNaCarencia = c.PagaJurosNaCarencia,
                           TaxaAnualDeJuros = c.TaxaAnualDeJuros,
                           TaxaReferencialDeJuros = c.TaxaReferencialDeJuros,
                           TaxaEfetivaDeJuros = c.TaxaEfetivaDeJuros,
                           DataDoPrimeiroVencimento = c.DataDoPrimeiroVencimento,
                           DataDoPrimeiroVencimentoJuros = c.DataDoPrimeiroVencimentoJuros,
                           FrequenciaAmortizacoes = c.FrequenciaAmortizacoes,
                           FrequenciaPgtoJuros = c.FrequenciaPgtoJuros,
                           SistemaDeAmortizacao = c.SistemaDeAmortizacao,
                           IdContaDebitoCapital = c.IdContaDebitoCapital,
                           IdContaDebitoProvisaoJuros = c.IdContaDebitoProvisaoJuros,
                           IdContaCredito = c.IdContaCredito,
                           TaxaDeCambioInicial = c.TaxaDeCambioInicial,
                           IdImovelRural = c.IdImovelRural,
                           ValorTotalDoInvestimento = c.ValorTotalDoInvestimento,
                           TipoDeRecurso = c.TipoDeRecurso,
                           Garantia = c.Garantia,
                           FormaDeCobranca = c.FormaDeCobranca
                       };
            }
        }

        /// <summary>
        /// Null when there is no such contract.
        /// </summary>
        public ContratoDeFinanciamentoBO ConsultaContrato(int idPayload)
        {
            // The list is materialized before carrega, so an unknown Id gives an empty list:
            // carrega returns without the instalment query and the result is null.
            return carrega(QueryContratos.Where(c => c.Id == idPayload).ToList()).FirstOrDefault();
        }

        /// <summary>
        /// Deletes the contract with its instalments.
        /// </summary>
        public void ExcluiContrato(int idContrato)
        {
            var parcelas = Db.GetTable<ParcelaDeContratoDeFinanciamentoEntity>();
            // Both deletions filter rather than look up, so an unknown Id queues nothing and
            // raises no error.
            parcelas.DeleteAllOnSubmit(parcelas.Where(p => p.IdContrato == idContrato).ToList());
            var contratos = Db.GetTable<ContratoDeFinanciamentoEntity>();
            contratos.DeleteAllOnSubmit(contratos.Where(c => c.Id == idContrato).ToList());
        }

        public List<ContratoDeFinanciamentoBO> ListaContratos(IEnumerable<int> ids)
        {
            // Duplicates are dropped from the Id list before it goes into the query. The result is
            // ordered by Id whatever the input order, and Ids with no contract are left out.
            var lista = ids.Distinct().ToList();
            return carrega(QueryContratos.Where(c => lista.Contains(c.Id)).OrderBy(c => c.Id).ToList());
        }

        /// <summary>
        /// The contracts of the company with the lender, newest first.
        /// </summary>
        public List<ContratoDeFinanciamentoProxy> ListaContratosDaEmpresaEFornecedor(int idEmpresa, int idFornecedor)
        {
            return (from contrato in Db.GetTable<ContratoDeFinanciamentoEntity>()
                    where contrato.IdEmpresa == idEmpresa && contrato.IdFornecedor == idFornecedor
                    join empresa in Db.GetTable<EmpresaEntity>() on contrato.IdEmpresa equals empresa.Id
                    join fornecedor in Db.GetTable<ClienteFornecedorEntity>() on contrato.IdFornecedor equals fornecedor.Id
                    orderby contrato.DataDaContratacao descending, contrato.NumeroDoContrato
                    select new ContratoDeFinanciamentoProxy
                    {
                        Id = contrato.Id,
                        IdEmpresa = contrato.IdEmpresa,
                        NomeDaEmpresa = empresa.Nome,
                        IdFornecedor = contrato.IdFornecedor,
                        NomeDoFornecedor = fornecedor.Nome,
                        DataDaContratacao = contrato.DataDaContratacao,
                        NumeroDoContrato = contrato.NumeroDoContrato,
                        IdMoeda = contrato.IdMoeda,
                        CnpjCpf = fornecedor.Juridica ? fornecedor.Cnpj : fornecedor.Cpf
                    }).ToList();
        }

        /// <summary>
        /// Writes the contract and makes its stored instalments exactly the BO's: new ones are
        /// added, known ones updated and the others deleted.
        /// </summary>
        public void SalvaContrato(ContratoDeFinanciamentoBO contrato)
        {
            var table = Db.GetTable<ContratoDeFinanciamentoEntity>();
            ContratoDeFinanciamentoEntity entity;

            // Id 0 means a new contract; its instalments below then start with IdContrato 0.
            if (contrato.Id == 0)
            {
                entity = new ContratoDeFinanciamentoEntity();
                table.InsertOnSubmit(entity);
            }
            else
            {
                entity = table.FirstOrDefault(c => c.Id == contrato.Id);
                if (entity == null) throw new Exception("Contrato não encontrado!");
            }
            // Every field but Id is overwritten from the BO, so the stored contract ends up
            // matching it field by field.
            entity.IdEmpresa = contrato.IdEmpresa;
            entity.IdFornecedor = contrato.IdFornecedor;
            entity.IdMoeda = contrato.IdMoeda;
            entity.IdTaxaReferencial = contrato.IdTaxaReferencial;
            entity.IdUnidadeDeNegocio = contrato.IdUnidadeDeNegocio;
            entity.IdCategoria = contrato.IdCategoria;
            entity.ValorTomado = contrato.ValorTomado;
            entity.DataDaContratacao = contrato.DataDaContratacao;
            entity.NumeroDoContrato = contrato.NumeroDoContrato;
            entity.Objeto = contrato.Objeto;
            entity.NumeroDeParcelas = contrato.NumeroDeParcelas;
            entity.Carencia = contrato.Carencia;
            entity.PagaJurosNaCarencia = contrato.PagaJurosNaCarencia;
            entity.TaxaAnualDeJuros = contrato.TaxaAnualDeJuros;
            entity.TaxaReferencialDeJuros = contrato.TaxaReferencialDeJuros;
            entity.TaxaEfetivaDeJuros = contrato.TaxaEfetivaDeJuros;
            entity.DataDoPrimeiroVencimento = contrato.DataDoPrimeiroVencimento;
            entity.DataDoPrimeiroVencimentoJuros = contrato.DataDoPrimeiroVencimentoJuros;
            entity.FrequenciaAmortizacoes = contrato.FrequenciaAmortizacoes;
            entity.FrequenciaPgtoJuros = contrato.FrequenciaPgtoJuros;
            entity.SistemaDeAmortizacao = contrato.SistemaDeAmortizacao;
            entity.IdContaDebitoCapital = contrato.IdContaDebitoCapital;
            entity.IdContaDebitoProvisaoJuros = contrato.IdContaDebitoProvisaoJuros;
            entity.IdContaCredito = contrato.IdContaCredito;
            entity.TaxaDeCambioInicial = contrato.TaxaDeCambioInicial;
            entity.IdImovelRural = contrato.IdImovelRural;
            entity.ValorTotalDoInvestimento = contrato.ValorTotalDoInvestimento;
            entity.TipoDeRecurso = contrato.TipoDeRecurso;
            entity.Garantia = contrato.Garantia;
            entity.FormaDeCobranca = contrato.FormaDeCobranca;
            Copia(contrato.TimeStamp, entity.TimeStamp);
            entity.PropertyChanged += contrato.EntityChanged;

            var tabelaDeParcelas = Db.GetTable<ParcelaDeContratoDeFinanciamentoEntity>();
            // Holds this contract's stored instalment rows, keyed by Id. The loop takes out each
            // one the BO still holds, so whatever is left at the end is deleted. A new contract
            // has no stored rows, so an empty dictionary stands in for the query.
            var gravadas = contrato.Id == 0 ? new Dictionary<int, ParcelaDeContratoDeFinanciamentoEntity>() : tabelaDeParcelas.Where(p => p.IdContrato == contrato.Id).ToDictionary(p => p.Id);

            foreach (var parcela in contrato.Parcelas)
            {
                // Every instalment is made to belong to this contract, whatever IdContrato it
                // carried before.
                parcela.IdContrato = contrato.Id;
                ParcelaDeContratoDeFinanciamentoEntity linha;
                // A zero Id adds a new row; every other instalment must already be stored under
                // this contract.
                if (parcela.Id == 0)
                {
                    linha = new ParcelaDeContratoDeFinanciamentoEntity();
                    tabelaDeParcelas.InsertOnSubmit(linha);
                }
                else
                {
                    // An Id not among this contract's stored rows, such as another contract's
                    // instalment, throws; for a new contract any non-zero Id throws. The contract
                    // and the instalments handled before it stay queued.
                    if (!gravadas.TryGetValue(parcela.Id, out linha)) throw new Exception(string.Format("Parcela {0} do contrato não encontrada!", parcela.Id));
                    gravadas.Remove(parcela.Id);
                }
                // IdContrato comes from the value just set on the BO, so for a new contract the
                // row holds 0 until the BO reports a new IdContrato to the handler below.
                linha.IdContrato = parcela.IdContrato;
                linha.Sequencia = parcela.Sequencia;
                linha.DataDeVencimento = parcela.DataDeVencimento;
                linha.DiasTranscorridos = parcela.DiasTranscorridos;
                linha.PercentagemDeJuros = parcela.PercentagemDeJuros;
                linha.ValorDosJuros = parcela.ValorDosJuros;
                linha.ValorDosJurosAPagar = parcela.ValorDosJurosAPagar;
                linha.ValorDaAmortizacao = parcela.ValorDaAmortizacao;
                linha.ValorDaPrestacao = parcela.ValorDaPrestacao;
                linha.ValorDoSaldoDevedor = parcela.ValorDoSaldoDevedor;
                linha.ValorPago = parcela.ValorPago;
                Copia(parcela.TimeStamp, linha.TimeStamp);

                var registro = linha;
                var parcelaDoContrato = parcela;
                // Copies only IdContrato, from the BO to this iteration's row, whenever the BO
                // raises a change for that property.
                parcela.PropertyChanged += (sender, e) => { if (e.PropertyName == nameof(parcelaDoContrato.IdContrato)) registro.IdContrato = parcelaDoContrato.IdContrato; };
                linha.PropertyChanged += parcela.EntityChanged;
            }

            // Example: stored instalments 1, 2 and 3, with the BO holding 1, 3 and a new one. Then
            // 1 and 3 are updated, the new one is inserted and 2 is deleted.
            if (gravadas.Any()) tabelaDeParcelas.DeleteAllOnSubmit(gravadas.Values);
        }

        public void SalvaContratos(IEnumerable<ContratoDeFinanciamentoBO> contratos)
        {
            // Saves in input order; a throw stops the loop, and the contracts saved before it stay
            // queued.
            foreach (var contrato in contratos)
                SalvaContrato(contrato);
        }

        /// <summary>
        /// Reads the instalments of all the contracts in one query.
        /// </summary>
        private List<ContratoDeFinanciamentoBO> carrega(List<ContratoDeFinanciamentoBO> contratos)
        {
            // An empty list skips the instalment query.
            if (!contratos.Any()) return contratos;

            var ids = contratos.Select(c => c.Id).ToList();
            // The lookup is built in memory after ToList and keeps the Sequencia-then-Id order
            // within each contract.
            var parcelas = Db.GetTable<ParcelaDeContratoDeFinanciamentoEntity>().Where(p => ids.Contains(p.IdContrato)).OrderBy(p => p.Sequencia).ThenBy(p => p.Id).ToList().ToLookup(p => p.IdContrato);

            foreach (var contrato in contratos)
                contrato.AdicionaParcelas(parcelas[contrato.Id].Select(p => new ContratoDeFinanciamentoBO.Parcela
                {
                    Id = p.Id,
                    TimeStamp = p.TimeStamp,
                    IdContrato = p.IdContrato,
                    Sequencia = p.Sequencia,
                    DataDeVencimento = p.DataDeVencimento,
                    DiasTranscorridos = p.DiasTranscorridos,
                    PercentagemDeJuros = p.PercentagemDeJuros,
                    ValorDosJuros = p.ValorDosJuros,
                    ValorDosJurosAPagar = p.ValorDosJurosAPagar,
                    ValorDaAmortizacao = p.ValorDaAmortizacao,
                    ValorDaPrestacao = p.ValorDaPrestacao,
                    ValorDoSaldoDevedor = p.ValorDoSaldoDevedor,
                    ValorPago = p.ValorPago
                }).ToList());

            // Returns the same list it was given.
            return contratos;
        }
    }
}
