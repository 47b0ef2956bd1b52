/*
 * Loads every income-tax account from the repository and turns each into a DTO that also carries
 * its parent account's name and classification. ListaContas indexes the loaded accounts by Id
 * once, so each parent lookup is a dictionary hit instead of a second query, and returns them
 * ordered by classification. The reduced-code lookup builds that whole list and searches it in
 * memory.
 */
using System.Collections.Generic;
using System.Linq;
using DataTransfer.DTO;
using Domain.IRPF;
using Domain.interfaces;

namespace DataAccess.Reader
{
    /// <summary>
    /// Reads the income-tax chart of accounts, by classification, with each account's parent.
    /// </summary>
    public class ContaIRPFReader : BasicReader
    {
        /// <summary>
        /// Each reader instance creates its own repository context.
        /// </summary>
        readonly IRepositorio repositorio = new Context.Repositorio();

        public List<ContaIRPFDTO> ListaContas()
        {
            var contas = repositorio.ContasIRPF.ListaContas();
            // ToDictionary throws if two accounts share an Id; the dictionary is only read by
            // criaDTO.
            var porId = contas.ToDictionary(c => c.Id);
            return contas.OrderBy(c => c.Classificacao).Select(c => criaDTO(c, porId)).ToList();
        }

        /// <summary>
        /// Null when no account has the reduced code.
        /// </summary>
        public ContaIRPFDTO ConsultaContaPeloCodigoReduzido(int codigoReduzido)
        {
            // If several accounts share the reduced code, the first in classification order is
            // returned.
            return ListaContas().FirstOrDefault(c => c.CodigoReduzido == codigoReduzido);
        }

        private static ContaIRPFDTO criaDTO(ContaIRPFBO conta, Dictionary<int, ContaIRPFBO> porId)
        {
            ContaIRPFBO mae = null;
            // A parent Id that is absent from the loaded list leaves mae null, so the parent's
            // name and classification come out null rather than failing.
            if (conta.IdContaMae.HasValue)
                porId.TryGetValue(conta.IdContaMae.Value, out mae);
            return new ContaIRPFDTO
            {
                Id = conta.Id,
                TimeStamp = conta.TimeStamp,
                CodigoReduzido = conta.CodigoReduzido,
                IdContaMae = conta.IdContaMae,
                NomeDaContaMae = mae?.Nome,
                ClassificacaoDaContaMae = mae?.Classificacao,
                Natureza = conta.Natureza,
                Nome = conta.Nome,
                SequenciaClassificacao = conta.SequenciaClassificacao,
                Grau = conta.Grau,
                Ativa = conta.Ativa,
                GrupoDoDRE = conta.GrupoDoDRE,
                Classificacao = conta.Classificacao,
                ClassificacaoDestino = conta.ClassificacaoDestino
            };
        }
    }
}
