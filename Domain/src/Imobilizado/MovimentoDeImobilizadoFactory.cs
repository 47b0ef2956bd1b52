/*
 * Turns a depreciation-posting DTO into unsaved depreciation movements, one for each entry in its
 * Itens. All of them share the posting date, the user and the depreciation type, and each can
 * later build its own ledger entry through Contabiliza.
 */
using DataTransfer.DTO;
using Constants.VO;
using System.Collections.Generic;

namespace Domain.Imobilizado
{
    /// <summary>
    /// Fábrica para instanciar BOs relativos à movimentação do imobilizado.
    /// </summary>
    public class MovimentoDeImobilizadoFactory
    {
        /// <summary>
        /// Cria os movimentos de depreciação conforme DTO relativo ao lançamento de depreciação (<see cref="ContabilizacaoDeDepreciacoesDTO"/>).
        /// </summary>
        public List<MovimentoDeImobilizadoBO> CriaMovimentos(ContabilizacaoDeDepreciacoesDTO contabilizacao, int idUsuario)
        {
            var lista = new List<MovimentoDeImobilizadoBO>();

            // An empty Itens yields an empty list.
            foreach (var itemDeContabilização in contabilizacao.Itens)
            {
                // In monthly frequency the reference date is day 1 of MesDeReferencia in
                // AnoDeReferencia; for example, month 3 gives the first of March, shown by
                // Referencia as 03/yyyy. A month outside 1 to 12 makes the DateTime constructor
                // throw. Annual frequency leaves that date null and sets IdAnoAgricola instead.
                var movimento = new MovimentoDeImobilizadoBO
                {
                    DataDeReferencia = contabilizacao.IsFrequenciaMensal ? new System.DateTime(contabilizacao.AnoDeReferencia, contabilizacao.MesDeReferencia, 1) : null,
                    DataDoMovimento = contabilizacao.DataDoLancamento,
                    IdAnoAgricola = contabilizacao.IsFrequenciaAnual ? contabilizacao.IdAnoAgricola : null,
                    IdItem = itemDeContabilização.IdItem,
                    IdTipo = TipoDeMovimentoDeImobilizadoVO.Depreciacao.Id,
                    IdUsuario = idUsuario,
                    Valor = itemDeContabilização.ValorDaDepreciacao
                };

                lista.Add(movimento);
            }

            return lista;
        }
    }
}
