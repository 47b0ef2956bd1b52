using System;
using System.Collections.Generic;
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;

namespace DataAccess.Reader
{
    /// <summary>
    /// Reads the entries of the rural income-tax book (LancamentoIRPF) with their postings (PartidaIRPF).
    /// </summary>
    public class LancamentoIRPFReader : BasicReader
    {
        public LancamentoIRPFDTO ConsultaLancamento(int idLancamento)
        {
            return monta(query.Where(l => l.Id == idLancamento).ToList()).FirstOrDefault();
        }

        /// <summary>
        /// The company's year-end closing entry of that year, if the year was closed.
        /// </summary>
        public LancamentoIRPFDTO ConsultaLancamentoDeEncerramentoDeExercicio(int ano, int idEmpresa)
        {
            var inicio = new DateTime(ano, 1, 1);
            var fim = inicio.AddYears(1);
            return monta(query.Where(l => l.IdEmpresa == idEmpresa && l.IsEncerramentoDeExercicio && l.DataReferencia >= inicio && l.DataReferencia < fim)
                .OrderByDescending(l => l.Id).Take(1).ToList()).FirstOrDefault();
        }

        /// <summary>
        /// The entries of the filter's companies (all, when it names none) whose reference date falls
        /// within the filter's days; each date bound applies only when its Considerar flag is set.
        /// </summary>
        public List<LancamentoIRPFDTO> ListaLancamentos(FiltroDeLancamentosIRPFDTO filtro)
        {
            if (filtro == null) return new List<LancamentoIRPFDTO>();
            var lancamentos = query;
            if (filtro.IsConsiderarDataInicial)
            {
                var inicio = filtro.DataInicial.Date;
                lancamentos = lancamentos.Where(l => l.DataReferencia >= inicio);
            }
            if (filtro.IsConsiderarDataFinal)
            {
                var fim = filtro.DataFinal.Date.AddDays(1);
                lancamentos = lancamentos.Where(l => l.DataReferencia < fim);
            }
            if (filtro.IdsEmpresas != null && filtro.IdsEmpresas.Any())
            {
                var idsEmpresas = filtro.IdsEmpresas;
                lancamentos = lancamentos.Where(l => idsEmpresas.Contains(l.IdEmpresa));
            }
            return monta(lancamentos.ToList());
        }

        private List<LancamentoIRPFDTO> monta(List<LancamentoIRPFDTO> lancamentos)
        {
            var ids = lancamentos.Select(l => l.Id).ToList();
            if (!ids.Any()) return lancamentos;
            var partidas = (from partida in Db.GetTable<PartidaIRPFEntity>()
                            join cliente in Db.GetTable<ClienteFornecedorEntity>() on partida.IdClienteFornecedor equals (int?)cliente.Id into clientes
                            from cliente in clientes.DefaultIfEmpty()
                            where ids.Contains(partida.IdLancamento)
                            orderby partida.Id
                            select new LancamentoIRPFDTO.Partida
                            {
                                Id = partida.Id,
                                IdLancamento = partida.IdLancamento,
                                IdLancamentoProvisao = partida.IdLancamentoProvisao,
                                IdPartidaProvisao = partida.IdPartidaProvisao,
                                IdContaIRPF = partida.IdContaIRPF,
                                IdClienteFornecedor = partida.IdClienteFornecedor,
                                NomeDoClienteFornecedor = cliente.Nome,
                                IdImovelRural = partida.IdImovelRural,
                                ValorDebito = partida.ValorDebito,
                                ValorCredito = partida.ValorCredito,
                                Historico = partida.Historico
                            }).ToList();
            foreach (var lancamento in lancamentos)
                lancamento.Partidas = partidas.Where(p => p.IdLancamento == lancamento.Id).ToList();
            return lancamentos;
        }

        private IQueryable<LancamentoIRPFDTO> query
        {
            get
            {
                return from lancamento in Db.GetTable<LancamentoIRPFEntity>()
                       join empresa in Db.GetTable<EmpresaEntity>() on lancamento.IdEmpresa equals empresa.Id into empresas
                       from empresa in empresas.DefaultIfEmpty()
                       orderby lancamento.DataReferencia, lancamento.Id
                       select new LancamentoIRPFDTO
                       {
                           Id = lancamento.Id,
                           TimeStamp = lancamento.TimeStamp,
                           IdEmpresa = lancamento.IdEmpresa,
                           NomeDaEmpresa = empresa.Nome,
                           DataReferencia = lancamento.DataReferencia,
                           Historico = lancamento.Historico,
                           IdOrigem = lancamento.IdOrigem,
                           NumeroDocumento = lancamento.NumeroDocumento,
                           Valor = lancamento.Valor,
                           IsEncerramentoDeExercicio = lancamento.IsEncerramentoDeExercicio
                       };
            }
        }
    }
}
