/*
 * Declares the storage contract for BateladaDeRacaoBO, which can be selected by an id set, by
 * production date or by plan id, and saved singly or as one plan's set; CriaPool here takes
 * batelada ids.
 */
using System;
using System.Collections.Generic;
using Domain.Racoes;

namespace Domain.interfaces
{
    public interface IBateladaDeRacaoRepository
    {
        BateladaDeRacaoBO ConsultaBatelada(int idOrigem);
        void CriaPool(IEnumerable<int> idsDeBateladas);
        void ExcluiBateladas(IEnumerable<int> idsDasBateladas);
        List<BateladaDeRacaoBO> ListaBateladas(IEnumerable<int> idBatelada);
        List<BateladaDeRacaoBO> ListaBateladasDaData(DateTime dataDeProducao);
        List<BateladaDeRacaoBO> ListaBateladasDoPlano(int idPlano);
        void SalvaBatelada(BateladaDeRacaoBO batelada);
        void SalvaBateladasDoPlano(int idPlano, IEnumerable<BateladaDeRacaoBO> bateladasAInserirOuExcluir);
    }
}
