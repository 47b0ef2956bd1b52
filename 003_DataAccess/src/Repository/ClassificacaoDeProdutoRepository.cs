using DataAccess.Entity;
using Domain.Graos;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class ClassificacaoDeProdutoRepository : RepositoryBase, IClassificacaoDeProdutoRepository
    {
        public ClassificacaoDeProdutoBO Consulta(int idClassificacao)
        {
            throw new NotImplementedException();
        }

        public void Exclui(IEnumerable<int> idsClassificacoes)
        {
            throw new NotImplementedException();
        }

        public List<ClassificacaoDeProdutoBO> ListaClassificacoesDaPesagem(int idPesagem)
        {
            throw new NotImplementedException();
        }

        public void Salva(ClassificacaoDeProdutoBO classificacao)
        {
            throw new NotImplementedException();
        }
    }
}
