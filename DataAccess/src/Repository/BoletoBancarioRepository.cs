/*
 * Maps every column of the slip table onto BoletoBancarioBO in one projection, and lists slips
 * either by id or by the nossos números of a collection return file within its checking account,
 * in both cases ordered by id. SalvaBoletos loads the stored rows of all given slips in a single
 * query, creates rows for new ones, copies every field onto each row and attaches the BO to it;
 * nothing is submitted here.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.Financeiro;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// The bank slips issued for receivables. Saving queues the writes for the caller's
    /// SubmitChanges.
    /// </summary>
    public class BoletoBancarioRepository : RepositoryBase, IBoletoBancarioRepository
    {
        /// <summary>
        /// Both listing methods start from this projection. Their filters and ordering on the BO's
        /// properties are translated through the member initialisation and run in SQL.
        /// </summary>
        private IQueryable<BoletoBancarioBO> Query
        {
            get
            {
                return from b in Db.GetTable<BoletoBancarioEntity>()
                       select new BoletoBancarioBO
                       {
                           Id = b.Id,
                           TimeStamp = b.TimeStamp,
                           IdContaCorrente = b.IdContaCorrente,
                           IdEmpresa = b.IdEmpresa,
                           CodigoDoBanco = b.CodigoDoBanco,
                           CodigoDaAgencia = b.CodigoDaAgencia,
                           NumeroDaContaCorrente = b.NumeroDaContaCorrente,
                           CodigoDoCedente = b.CodigoDoCedente,
                           NossoNumero = b.NossoNumero,
                           NossoNumeroCompleto = b.NossoNumeroCompleto,
                           IdContaAReceber = b.IdContaAReceber,
                           Demonstrativo = b.Demonstrativo,
                           NomeDoSacado = b.NomeDoSacado,
                           CNPJDoSacado = b.CNPJDoSacado,
                           CPFDoSacado = b.CPFDoSacado,
                           EnderecoDoSacado = b.EnderecoDoSacado,
                           BairroDoSacado = b.BairroDoSacado,
                           CidadeDoSacado = b.CidadeDoSacado,
                           EstadoDoSacado = b.EstadoDoSacado,
                           CepDoSacado = b.CepDoSacado,
                           DataDoDocumento = b.DataDoDocumento,
                           DataDeVencimento = b.DataDeVencimento,
                           Valor = b.Valor,
                           ValorAbatimento = b.ValorAbatimento,
                           ValorDesconto = b.ValorDesconto,
                           ValorJuros = b.ValorJuros,
                           ValorMulta = b.ValorMulta,
                           ValorOutrosAcrescimos = b.ValorOutrosAcrescimos,
                           ValorFinal = b.ValorFinal,
                           Aceite = b.Aceite,
                           TipoDeDocumento = b.TipoDeDocumento,
                           InstrucoesCaixa = b.InstrucoesCaixa,
                           NumeroDocumento = b.NumeroDocumento,
                           IsProtestar = b.IsProtestar,
                           DiasProtesto = b.DiasProtesto,
                           CodigoDaCarteiraDeCobranca = b.CodigoDaCarteiraDeCobranca,
                           LogradouroDoSacado = b.LogradouroDoSacado,
                           NumeroDoEnderecoDoSacado = b.NumeroDoEnderecoDoSacado,
                           ComplementoDoEnderecoDoSacado = b.ComplementoDoEnderecoDoSacado,
                           NomeDoMunicipioDoSacado = b.NomeDoMunicipioDoSacado,
                           SiglaDoEstadoDoSacado = b.SiglaDoEstadoDoSacado,
                           EmailDoSacado = b.EmailDoSacado,
                           SituacaoDeRegistro = b.SituacaoDeRegistro,
                           IdBeneficiarioFinal = b.IdBeneficiarioFinal,
                           IdFatura = b.IdFatura,
                           NomeLogotipo = b.NomeLogotipo,
                           NumeroParcela = b.NumeroParcela
                       };
            }
        }

        /// <summary>
        /// The slips of the file's checking account with the nossos números its details report.
        /// </summary>
        public List<BoletoBancarioBO> ListaBoletos(ArquivoDeRetornoDeCobrancaDTO arquivo)
        {
            // A file with null Detalhes is treated as having none. Null nossos números are dropped
            // and repeats are kept once, so each number enters the SQL filter a single time.
            var nossosNumeros = (arquivo.Detalhes ?? new List<ArquivoDeRetornoDeCobrancaDTO.Detalhe>()).Select(d => d.NossoNumero).Where(n => n != null).Distinct().ToList();
            var idContaCorrente = arquivo.IdContaCorrente;
            // Both conditions must hold: a slip with a listed nosso número but a different
            // checking account is not returned.
            return Query.Where(b => b.IdContaCorrente == idContaCorrente && nossosNumeros.Contains(b.NossoNumero)).OrderBy(b => b.Id).ToList();
        }

        public List<BoletoBancarioBO> ListaBoletos(IEnumerable<int> ids)
        {
            // Repeated ids are removed before they go into the IN filter. Ids with no slip are
            // simply absent from the result.
            var lista = ids.Distinct().ToList();
            return Query.Where(b => lista.Contains(b.Id)).OrderBy(b => b.Id).ToList();
        }

        public void SalvaBoletos(IEnumerable<BoletoBancarioBO> boletos)
        {
            var table = Db.GetTable<BoletoBancarioEntity>();
            var lista = boletos.ToList();
            // Only slips with a nonzero id are looked up, and any such id counts as stored,
            // negative ones included.
            var ids = lista.Where(b => b.Id != 0).Select(b => b.Id).ToList();
            // One query loads all stored rows at once, and it is skipped when every slip is new.
            // The dictionary then gives each slip its row by id.
            var gravados = ids.Any() ? table.Where(b => ids.Contains(b.Id)).ToDictionary(b => b.Id) : new Dictionary<int, BoletoBancarioEntity>();

            foreach (var boleto in lista)
            {
                BoletoBancarioEntity entity;
                // A new slip only gets a row queued for insertion.
                if (boleto.Id == 0)
                {
                    entity = new BoletoBancarioEntity();
                    table.InsertOnSubmit(entity);
                }
                else if (!gravados.TryGetValue(boleto.Id, out entity))
                    throw new Exception(string.Format("Boleto {0} não encontrado!", boleto.Id));

                // Every column but Id is overwritten from the BO, so a field left empty in the BO
                // is written empty. Two slips with the same id write to the same row, and the
                // later one's values remain.
                entity.IdContaCorrente = boleto.IdContaCorrente;
                entity.IdEmpresa = boleto.IdEmpresa;
                entity.CodigoDoBanco = boleto.CodigoDoBanco;
                entity.CodigoDaAgencia = boleto.CodigoDaAgencia;
                entity.NumeroDaContaCorrente = boleto.NumeroDaContaCorrente;
                entity.CodigoDoCedente = boleto.CodigoDoCedente;
                entity.NossoNumero = boleto.NossoNumero;
                entity.NossoNumeroCompleto = boleto.NossoNumeroCompleto;
                entity.IdContaAReceber = boleto.IdContaAReceber;
                entity.Demonstrativo = boleto.Demonstrativo;
                entity.NomeDoSacado = boleto.NomeDoSacado;
                entity.CNPJDoSacado = boleto.CNPJDoSacado;
                entity.CPFDoSacado = boleto.CPFDoSacado;
                entity.EnderecoDoSacado = boleto.EnderecoDoSacado;
                entity.BairroDoSacado = boleto.BairroDoSacado;
                entity.CidadeDoSacado = boleto.CidadeDoSacado;
                entity.EstadoDoSacado = boleto.EstadoDoSacado;
                entity.CepDoSacado = boleto.CepDoSacado;
                entity.DataDoDocumento = boleto.DataDoDocumento;
                entity.DataDeVencimento = boleto.DataDeVencimento;
                entity.Valor = boleto.Valor;
                entity.ValorAbatimento = boleto.ValorAbatimento;
                entity.ValorDesconto = boleto.ValorDesconto;
                entity.ValorJuros = boleto.ValorJuros;
                entity.ValorMulta = boleto.ValorMulta;
                entity.ValorOutrosAcrescimos = boleto.ValorOutrosAcrescimos;
                entity.ValorFinal = boleto.ValorFinal;
                entity.Aceite = boleto.Aceite;
                entity.TipoDeDocumento = boleto.TipoDeDocumento;
                entity.InstrucoesCaixa = boleto.InstrucoesCaixa;
                entity.NumeroDocumento = boleto.NumeroDocumento;
                entity.IsProtestar = boleto.IsProtestar;
                entity.DiasProtesto = boleto.DiasProtesto;
                entity.CodigoDaCarteiraDeCobranca = boleto.CodigoDaCarteiraDeCobranca;
                entity.LogradouroDoSacado = boleto.LogradouroDoSacado;
                entity.NumeroDoEnderecoDoSacado = boleto.NumeroDoEnderecoDoSacado;
                entity.ComplementoDoEnderecoDoSacado = boleto.ComplementoDoEnderecoDoSacado;
                entity.NomeDoMunicipioDoSacado = boleto.NomeDoMunicipioDoSacado;
                entity.SiglaDoEstadoDoSacado = boleto.SiglaDoEstadoDoSacado;
                entity.EmailDoSacado = boleto.EmailDoSacado;
                entity.SituacaoDeRegistro = boleto.SituacaoDeRegistro;
                entity.IdBeneficiarioFinal = boleto.IdBeneficiarioFinal;
                entity.IdFatura = boleto.IdFatura;
                entity.NomeLogotipo = boleto.NomeLogotipo;
                entity.NumeroParcela = boleto.NumeroParcela;
                Copia(boleto.TimeStamp, entity.TimeStamp);
                // Changes the row reports after this call reach the BO's EntityChanged.
                entity.PropertyChanged += boleto.EntityChanged;
            }
        }
    }
}
