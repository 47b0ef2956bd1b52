/*
 * Reads state tax registrations together with the name of the company that owns each one. One
 * shared query joins registrations to companies with an inner join and orders them by company
 * name, then by registration name. The list and both lookups are built on that query, so a
 * registration whose company row is missing never appears in any of them. The address comes back
 * only as its Id, inside an address object that carries nothing else.
 */
using System.Collections.Generic;
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;

namespace DataAccess.Reader
{
    /// <summary>
    /// Reads the state tax registrations (inscrições estaduais) with the name of their company.
    /// </summary>
    public class InscricaoEstadualReader : BasicReader
    {
        /// <summary>
        /// The query is deferred: callers add their filter before it runs, so each lookup executes
        /// as a single database query with the join and order included.
        /// </summary>
        private IQueryable<InscricaoEstadualDTO> QueryInscricoes
        {
            get
            {
                return from inscricao in Db.GetTable<InscricaoEstadualEntity>()
                       join empresa in Db.GetTable<EmpresaEntity>() on inscricao.IdEmpresa equals empresa.Id
                       orderby empresa.Nome, inscricao.Nome
                       select new InscricaoEstadualDTO
                       {
                           Id = inscricao.Id,
                           TimeStamp = inscricao.TimeStamp,
                           Numero = inscricao.Numero,
                           IdEmpresa = inscricao.IdEmpresa,
                           NomeDaEmpresa = empresa.Nome,
                           Nome = inscricao.Nome,
                           Ativa = inscricao.Ativa,
                           SerieNF = inscricao.SerieNF,
                           IsNumeracaoAutomatica = inscricao.IsNumeracaoAutomatica,
                           IsEmissaoDeNFeHabilitada = inscricao.IsEmissaoDeNFeHabilitada,
                           AmbienteNFe = inscricao.AmbienteNFe,
                           ModoNFe = inscricao.ModoNFe,
                           ModoDeProcessamentoNFe = inscricao.ModoDeProcessamentoNFe,
                           DataEHoraContingencia = inscricao.DataEHoraContingencia,
                           PerfilEFD = inscricao.PerfilEFD,
                           IdContabilista = inscricao.IdContabilista,
                           PossuiDireitoCreditoIcms = inscricao.PossuiDireitoCreditoIcms,
                           IndicadorAtividadeSped = inscricao.IndicadorAtividadeSped,
                           SerieMDFe = inscricao.SerieMDFe,
                           IsNumeracaoAutomaticaMDFe = inscricao.IsNumeracaoAutomaticaMDFe,
                           AmbienteMDFe = inscricao.AmbienteMDFe,
                           SerieCTe = inscricao.SerieCTe,
                           IsNumeracaoAutomaticaCTe = inscricao.IsNumeracaoAutomaticaCTe,
                           AmbienteCTe = inscricao.AmbienteCTe,
                           ModoCTe = inscricao.ModoCTe,
                           Endereco = new InscricaoEstadualDTO.EnderecoDeInscricao { Id = inscricao.IdEndereco }
                       };
            }
        }

        /// <summary>
        /// Returns every registration, active or not, in the query's order.
        /// </summary>
        public List<InscricaoEstadualDTO> ListaInscricoes()
        {
            return QueryInscricoes.ToList();
        }

        /// <summary>
        /// Null when no registration has this Id or its company row is missing.
        /// </summary>
        public InscricaoEstadualDTO ConsultaInscricao(int id)
        {
            return QueryInscricoes.FirstOrDefault(i => i.Id == id);
        }

        /// <summary>
        /// Compares the numbers as typed, after trimming the spaces around them.
        /// </summary>
        public InscricaoEstadualDTO ConsultaInscricao(string numero)
        {
            // A null number becomes empty, so it matches only registrations whose number trims to
            // empty.
            var numeroLimpo = (numero ?? string.Empty).Trim();
            // Both sides are trimmed, so stored numbers padded with spaces still match. If several
            // registrations share a number, the first in company-then-name order is returned.
            return QueryInscricoes.FirstOrDefault(i => i.Numero.Trim() == numeroLimpo);
        }
    }
}
