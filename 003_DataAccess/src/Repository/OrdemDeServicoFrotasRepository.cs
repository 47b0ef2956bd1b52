using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.Compras;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class OrdemDeServicoFrotasRepository : RepositoryBase, IOrdemDeServicoFrotasRepository
    {
        public void AtualizaOrcamentos(IEnumerable<OrdemDeServicoFrotasBO.Orcamento> orcamentosAtualizados)
        {
            throw new NotImplementedException();
        }

        public void AtualizaSituacaoDeOrdemDeServico(OrigemDeIxverencaoBO origem, int numeroDaOS, string situacao)
        {
            throw new NotImplementedException();
        }

        public OrdemDeServicoFrotasBO ConsultaOrdem(int idObjeto)
        {
            throw new NotImplementedException();
        }

        public OrdemDeServicoFrotasBO ConsultaOrdem(string uidOrdemDeServico)
        {
            throw new NotImplementedException();
        }

        public OrdemDeServicoFrotasBO ConsultaOrdemDoOrcamento(int idObjeto)
        {
            throw new NotImplementedException();
        }

        public void IncluiOrdens(IEnumerable<OrdemDeServicoFrotasBO> ordensDeServicos)
        {
            throw new NotImplementedException();
        }

        public List<OrdemDeServicoFrotasBO> ListaOrdensAImportar()
        {
            throw new NotImplementedException();
        }

        public List<OrdemDeServicoFrotasBO> ListaOrdensIdentificadas(IEnumerable<int> idsOrdens)
        {
            throw new NotImplementedException();
        }

        public void RegistraNotasFiscaisDeServicos(ParametrosDeIxverencaoFrotasDTO.Origem origem, string cnpj, IEnumerable<RetornoClienteFrotasDTO> notas, int tipo)
        {
            throw new NotImplementedException();
        }

        public void RegistraRecebimentosDeNotasFiscais(ParametrosDeIxverencaoFrotasDTO.Origem origem, string cnpj, IEnumerable<RetornoClienteFrotasDTO> recebimentos, int tipo)
        {
            throw new NotImplementedException();
        }

        public void SalvaOrdem(OrdemDeServicoFrotasBO ordem)
        {
            throw new NotImplementedException();
        }
    }
}
