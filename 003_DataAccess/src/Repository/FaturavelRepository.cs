using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.Compras;
using Domain.Vendas;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// The billing queue: items awaiting invoicing, each naming its origin by Origem and IdOrigem
    /// ("Ordem de serviço", "Rebate sobre nota fiscal", ...). Saving only queues the writes; the
    /// caller submits.
    /// </summary>
    public class FaturavelRepository : RepositoryBase, IFaturavelRepository
    {
        private IQueryable<FaturavelBO> Query
        {
            get
            {
                return from f in Db.GetTable<FaturavelEntity>()
                       select new FaturavelBO
                       {
                           Id = f.Id,
                           TimeStamp = f.TimeStamp,
                           IdEmpresa = f.IdEmpresa,
                           IdCliente = f.IdCliente,
                           Origem = f.Origem,
                           IdOrigem = f.IdOrigem,
                           Descricao = f.Descricao,
                           Quantidade = f.Quantidade,
                           UnidadeDeMedida = f.UnidadeDeMedida,
                           ValorUnitario = f.ValorUnitario,
                           ValorTotal = f.ValorTotal,
                           DataDeVencimento = f.DataDeVencimento,
                           IdItemDeNotaFiscal = f.IdItemDeNotaFiscal,
                           IdItemDeRecibo = f.IdItemDeRecibo,
                           IdSacado = f.IdSacado,
                           IdContrato = f.IdContrato,
                           IdServico = f.IdServico,
                           IdUnidadeDeNegocio = f.IdUnidadeDeNegocio,
                           IdContaDeReceita = f.IdContaDeReceita,
                           Situacao = f.Situacao,
                           SaldoFaturamentoAntecipado = f.SaldoFaturamentoAntecipado,
                           ValorMateriais = f.ValorMateriais,
                           ValorServicos = f.ValorServicos,
                           NumeroDaNotaDeEmpenho = f.NumeroDaNotaDeEmpenho,
                           NumeroDaDotacao = f.NumeroDaDotacao,
                           NomeDoDepartamento = f.NomeDoDepartamento,
                           NomeDaUnidade = f.NomeDaUnidade,
                           NomeDoCentroDeCustos = f.NomeDoCentroDeCustos,
                           PlacaOuIdentificacao = f.PlacaOuIdentificacao,
                           DataDeCriacao = f.DataDeCriacao,
                           ValorAjuste = f.ValorAjuste,
                           Observacoes = f.Observacoes
                       };
            }
        }

        /// <summary>
        /// Writes the materials, services and total values; the version the caller read must
        /// still be the current one.
        /// </summary>
        public void AlteraValores(ValoresDeFaturavelDTO valores)
        {
            var entity = Db.GetTable<FaturavelEntity>().FirstOrDefault(f => f.Id == valores.IdFaturavel);
            if (entity == null) throw new Exception("Faturável não encontrado!");
            Copia(valores.TimeStamp, entity.TimeStamp);
            entity.ValorMateriais = valores.ValorMateriais;
            entity.ValorServicos = valores.ValorServicos;
            entity.ValorTotal = valores.ValorTotal;
        }

        public FaturavelBO Consulta(int idFaturavel)
        {
            return Query.FirstOrDefault(f => f.Id == idFaturavel);
        }

        public void Exclui(IEnumerable<int> idsFaturaveis)
        {
            var ids = idsFaturaveis.ToList();
            var table = Db.GetTable<FaturavelEntity>();
            table.DeleteAllOnSubmit(table.Where(f => ids.Contains(f.Id)).ToList());
        }

        public List<FaturavelBO> Lista(IEnumerable<int> idsDosFaturaveis)
        {
            var ids = idsDosFaturaveis.ToList();
            return Query.Where(f => ids.Contains(f.Id)).OrderBy(f => f.Id).ToList();
        }

        public List<FaturavelBO> ListaFaturaveisBrirenixOrigens(string origem, IEnumerable<int> idsOrigens)
        {
            var ids = idsOrigens.ToList();
            return Query.Where(f => f.Origem == origem && ids.Contains(f.IdOrigem)).OrderBy(f => f.Id).ToList();
        }

        /// <summary>
        /// The billables that the debit note's items taken from the billing queue point at.
        /// </summary>
        public List<FaturavelBO> ListaFaturaveisRelacionadosANotaDeDebito(int idNota)
        {
            var ids = Db.GetTable<ItemDeNotaDeDebitoEntity>().Where(i => i.IdNota == idNota && i.Origem == "Fila de Faturamento")
                .Select(i => i.IdOrigem).ToList();
            return Lista(ids);
        }

        public List<FaturavelBO> ListaFaturaveisRelacionadosANotaDeServicos(int id)
        {
            throw new NotImplementedException();
        }

        public List<FaturavelBO> ListaFaturaveisRelacionadosAOrdemDeServicoFrotas(OrdemDeServicoFrotasBO ordem)
        {
            return Query.Where(f => f.Origem == "Ordem de serviço" && f.IdOrigem == ordem.Id).OrderBy(f => f.Id).ToList();
        }

        public void RegistraCancelamentoDeNotaFiscalDeCompra(NotaFiscalDeCompraDTO nota)
        {
            throw new NotImplementedException();
        }

        public void Salva(IEnumerable<FaturavelBO> faturaveisGerados)
        {
            foreach (var faturavel in faturaveisGerados) Salva(faturavel);
        }

        public void Salva(FaturavelBO faturavel)
        {
            var entity = entidade(faturavel.Id);
            entity.IdEmpresa = faturavel.IdEmpresa;
            entity.IdCliente = faturavel.IdCliente;
            entity.Origem = faturavel.Origem;
            entity.IdOrigem = faturavel.IdOrigem;
            entity.Descricao = faturavel.Descricao;
            entity.Quantidade = faturavel.Quantidade;
            entity.UnidadeDeMedida = faturavel.UnidadeDeMedida;
            entity.ValorUnitario = faturavel.ValorUnitario;
            entity.ValorTotal = faturavel.ValorTotal;
            entity.DataDeVencimento = faturavel.DataDeVencimento;
            entity.IdItemDeNotaFiscal = faturavel.IdItemDeNotaFiscal;
            entity.IdItemDeRecibo = faturavel.IdItemDeRecibo;
            entity.IdSacado = faturavel.IdSacado;
            entity.IdContrato = faturavel.IdContrato;
            entity.IdServico = faturavel.IdServico;
            entity.IdUnidadeDeNegocio = faturavel.IdUnidadeDeNegocio;
            entity.IdContaDeReceita = faturavel.IdContaDeReceita;
            entity.Situacao = faturavel.Situacao;
            entity.SaldoFaturamentoAntecipado = faturavel.SaldoFaturamentoAntecipado;
            entity.ValorMateriais = faturavel.ValorMateriais;
            entity.ValorServicos = faturavel.ValorServicos;
            entity.NumeroDaNotaDeEmpenho = faturavel.NumeroDaNotaDeEmpenho;
            entity.NumeroDaDotacao = faturavel.NumeroDaDotacao;
            entity.NomeDoDepartamento = faturavel.NomeDoDepartamento;
            entity.NomeDaUnidade = faturavel.NomeDaUnidade;
            entity.NomeDoCentroDeCustos = faturavel.NomeDoCentroDeCustos;
            entity.PlacaOuIdentificacao = faturavel.PlacaOuIdentificacao;
            entity.DataDeCriacao = faturavel.DataDeCriacao;
            entity.ValorAjuste = faturavel.ValorAjuste;
            entity.Observacoes = faturavel.Observacoes;
            Copia(faturavel.TimeStamp, entity.TimeStamp);
            entity.PropertyChanged += faturavel.EntityChanged;
        }

        /// <summary>
        /// Writes the record read as a DTO (a new one when its Id is 0); the DTO receives the id on submit.
        /// </summary>
        public void SalvaFaturavel(FaturavelDTO faturavelASerGerado)
        {
            var dto = faturavelASerGerado;
            var entity = entidade(dto.Id);
            entity.IdEmpresa = dto.IdEmpresa;
            entity.IdCliente = dto.IdCliente;
            entity.Origem = dto.Origem;
            entity.IdOrigem = dto.IdOrigem;
            entity.Descricao = dto.Descricao;
            entity.Quantidade = dto.Quantidade;
            entity.UnidadeDeMedida = dto.UnidadeDeMedida;
            entity.ValorUnitario = dto.ValorUnitario;
            entity.ValorTotal = dto.ValorTotal;
            entity.DataDeVencimento = dto.DataDeVencimento;
            entity.IdItemDeNotaFiscal = dto.IdItemDeNotaFiscal;
            entity.IdItemDeRecibo = dto.IdItemDeRecibo;
            entity.IdSacado = dto.IdSacado;
            entity.IdContrato = dto.IdContrato;
            entity.IdServico = dto.IdServico;
            entity.IdUnidadeDeNegocio = dto.IdUnidadeDeNegocio;
            entity.IdContaDeReceita = dto.IdContaDeReceita;
            entity.Situacao = dto.Situacao;
            entity.SaldoFaturamentoAntecipado = dto.SaldoFaturamentoAntecipado;
            entity.ValorMateriais = dto.ValorMateriais;
            entity.ValorServicos = dto.ValorServicos;
            entity.NumeroDaNotaDeEmpenho = dto.NumeroDaNotaDeEmpenho;
            entity.NumeroDaDotacao = dto.NumeroDaDotacao;
            entity.NomeDoDepartamento = dto.NomeDoDepartamento;
            entity.NomeDaUnidade = dto.NomeDaUnidade;
            entity.NomeDoCentroDeCustos = dto.NomeDoCentroDeCustos;
            entity.PlacaOuIdentificacao = dto.PlacaOuIdentificacao;
            entity.DataDeCriacao = dto.DataDeCriacao;
            entity.ValorAjuste = dto.ValorAjuste;
            entity.Observacoes = dto.Observacoes;
            entity.PropertyChanged += (s, e) => { if (e.PropertyName == "Id") dto.Id = entity.Id; };
        }

        /// <summary>
        /// The stored record of the id, or a new one queued for insertion when the id is 0.
        /// </summary>
        private FaturavelEntity entidade(int id)
        {
            var table = Db.GetTable<FaturavelEntity>();
            if (id == 0)
            {
                var nova = new FaturavelEntity();
                table.InsertOnSubmit(nova);
                return nova;
            }
            var entity = table.FirstOrDefault(f => f.Id == id);
            if (entity == null) throw new Exception("Faturável não encontrado!");
            return entity;
        }
    }
}
