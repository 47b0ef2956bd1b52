using DataAccess.Entity;
using DataTransfer.DTO;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Collection return files imported from the banks, with their lines.
    /// </summary>
    public class OcorrenciaDeCobrancaRepository : RepositoryBase
    {
        /// <summary>
        /// True when a file of this name was already imported for the bank account.
        /// </summary>
        public bool ExisteArquivo(int idContaCorrente, string nome)
        {
            return Db.GetTable<ArquivoDeRetornoDeCobrancaEntity>().Any(a => a.IdContaCorrente == idContaCorrente && a.Nome == nome);
        }

        /// <summary>
        /// Stores the file and its lines and writes at once; the file's Id is set on return.
        /// </summary>
        public void SalvaArquivo(ArquivoDeRetornoDeCobrancaDTO arquivo)
        {
            var entity = new ArquivoDeRetornoDeCobrancaEntity
            {
                IdContaCorrente = arquivo.IdContaCorrente,
                Sequencia = arquivo.Sequencia,
                Nome = arquivo.Nome,
                DataDaGravacao = arquivo.DataDaGravacao,
                DataDaImportacao = arquivo.DataDaImportacao,
                IdUsuario = arquivo.IdUsuario
            };
            Db.GetTable<ArquivoDeRetornoDeCobrancaEntity>().InsertOnSubmit(entity);
            Db.SubmitChanges();
            arquivo.Id = entity.Id;

            Db.GetTable<OcorrenciaDeCobrancaEntity>().InsertAllOnSubmit((arquivo.Detalhes ?? new List<ArquivoDeRetornoDeCobrancaDTO.Detalhe>()).Select(d => new OcorrenciaDeCobrancaEntity
            {
                IdArquivo = entity.Id,
                NossoNumero = d.NossoNumero,
                DataDaOcorrencia = d.DataDaOcorrencia,
                DataDoCredito = d.DataDoCredito,
                IsPagamento = d.IsPagamento,
                ValorPrincipal = d.ValorPrincipal,
                ValorAbatimento = d.ValorAbatimento,
                ValorDesconto = d.ValorDesconto,
                ValorMulta = d.ValorMulta,
                ValorJuros = d.ValorJuros,
                ValorOutrosAcrescimos = d.ValorOutrosAcrescimos,
                ValorRecebido = d.ValorRecebido,
                CodigoDaOcorrencia = d.CodigoDaOcorrencia,
                Descricao = d.Descricao,
                IdTipo = d.IdTipo,
                Mensagem = d.Mensagem
            }));
            Db.SubmitChanges();
        }
    }
}
