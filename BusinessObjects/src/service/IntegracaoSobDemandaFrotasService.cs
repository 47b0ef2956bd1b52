using DataAccess.Repository;
using DataTransfer.DTO;
using Domain.Compras;
using Domain.Frotas;
using Domain.interfaces;
using Domain.Vendas;
using System;
using System.Linq;
using Newtonsoft.Json;

namespace BusinessObjects.service
{
    /// <summary>
    /// Executa uma integração de ordens de serviço de forma manual por sob demanda. Importa todas as ordens
    /// cujo número de sequência for maior que do último registro importado da origem.    
    /// </summary>
    public class IntegracaoSobDemandaFrotasService : BasicIntegracaoFrotasService       
    {
        public IntegracaoSobDemandaFrotasService(IRepositorio repositorio)
        {
            this.repositorio = repositorio;
        }

        /// <summary>
        /// Returns the total number of exceptions raised across all origins. Any exception thrown
        /// stops the loop before the origins are saved.
        /// </summary>
        public int ExecutaIntegracao()
        {
            var origens = repositorio.OrigensDeIntegracao.ListaOrigens();
            repositorio.Associa(origens);

            var todasOrdensAImportar = repositorio.OrdensDeServicosFrotas.ListaOrdensAImportar();
            repositorio.Associa(todasOrdensAImportar);
            // Orders are grouped by client so that each origin only receives its own orders;
            // origins with no pending orders are skipped.
            var ordensPorCliente = todasOrdensAImportar.ToLookup(o => o.IdCliente);

            var numerosDeExcecoes = 0;
            
            foreach (var origem in origens)
            {
                if (!ordensPorCliente.Contains(origem.IdCliente)) continue;
                //Como o banco de dados pode conter ordens de serviço do mesmo cliente com seq menor que o informado na origem 
                //(mesmo uq na tabela de ordens de serviço), considera o maior número de sequencia.
                var ordensDesteCliente = ordensPorCliente[origem.IdCliente].ToList();
                // Example: if the origin holds 120 and the highest pending order is 118, the
                // counter stays at 120. It never goes backwards.
                origem.NumeroDeOrdensDeServico = Math.Max(ordensDesteCliente.Max(o => o.Sequencia), origem.NumeroDeOrdensDeServico);
                origem.NumeroDeOrcamentos = Math.Max(ordensDesteCliente.Max(o => o.SequenciaDeOrcamento), origem.NumeroDeOrcamentos);

                var leitura = integraOrigem(origem, ordensDesteCliente);
                // A null reading or null exception list counts as zero.
                numerosDeExcecoes += leitura?.Excecoes?.Count ?? 0;
            }

            // The sequence counters are saved even for origins whose integration produced
            // exceptions.
            repositorio.OrigensDeIntegracao.SalvaOrigens(origens);
            repositorio.SubmitChanges();

            return numerosDeExcecoes;
        }
    }
}
