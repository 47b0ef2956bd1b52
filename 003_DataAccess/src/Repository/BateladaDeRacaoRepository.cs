using DataAccess.Entity;
using Domain.Racoes;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class BateladaDeRacaoRepository : RepositoryBase, IBateladaDeRacaoRepository
    {
        public BateladaDeRacaoBO ConsultaBatelada(int idOrigem)
        {
            throw new NotImplementedException();
        }

        public void CriaPool(IEnumerable<int> idsDeBateladas)
        {
            throw new NotImplementedException();
        }

        public void ExcluiBateladas(IEnumerable<int> idsBrirenixBateladas)
        {
            throw new NotImplementedException();
        }

        public List<BateladaDeRacaoBO> ListaBateladas(IEnumerable<int> idBatelada)
        {
            throw new NotImplementedException();
        }

        public List<BateladaDeRacaoBO> ListaBateladasDaData(DateTime dataDeProducao)
        {
            throw new NotImplementedException();
        }

        public List<BateladaDeRacaoBO> ListaBateladasDoPlano(int idPlano)
        {
            throw new NotImplementedException();
        }

        public void SalvaBatelada(BateladaDeRacaoBO batelada)
        {
            throw new NotImplementedException();
        }

        public void SalvaBateladasDoPlano(int idPlano, IEnumerable<BateladaDeRacaoBO> bateladasAInserirOuExcluir)
        {
            throw new NotImplementedException();
        }
    }
}
