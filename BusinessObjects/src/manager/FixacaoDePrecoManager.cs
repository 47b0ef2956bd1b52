/*
 * Lists, loads, saves and deletes price fixations of a grain sales contract through
 * FixacaoDePrecoDAO. Saving first rejects a duplicate fixation, then stores it, reloads all
 * fixations of the contract and checks that the fixed volumes, summed per price component, stay
 * within the contract's negotiated volume. The contract itself is read through the repository
 * field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataAccess.DAO;
using Domain.entity;
using Domain.interfaces;
using Domain.Vendas;
using Infra.TypeExtension;

namespace BusinessObjects.manager
{
    public class FixacaoDePrecoManager
    {
        public List<FixacaoDePreco> Lista(int idContrato)
        {
            var fixacoes = FixacaoDePrecoDAO.GetFixacoesDePrecos(idContrato);
            return fixacoes;
        }

        public FixacaoDePreco Consulta(int idFixacaoDePreco)
        {
            var fixacao = FixacaoDePrecoDAO.Get(idFixacaoDePreco);
            return fixacao;
        }

        public FixacaoDePreco Salva(FixacaoDePreco fixacaoDePreco)
        {
            // Uniqueness is decided by the DAO. A duplicate is rejected before anything is
            // written.
            if (!FixacaoDePrecoDAO.IsUnique(fixacaoDePreco))
            {
                throw new Exception("Fixação já existente no contrato de venda!");
            }

            FixacaoDePrecoDAO.Save(fixacaoDePreco);

            var contratoDeVenda = repositorio.ContratosDeVendaDeGraos.Consulta(fixacaoDePreco.IdContrato);
            // Reloaded after Save, so the sums below include the fixation just stored.
            var fixacoes = FixacaoDePrecoDAO.GetFixacoesDePrecos(fixacaoDePreco.IdContrato);

            // Tipo must match these exact strings; a fixation of another Tipo adds to none of the
            // sums. One component fixation that sets CBOT, câmbio and prêmio counts its volume in
            // each of the three sums.
            var fixacaoFixadoCBOT =
                (decimal)fixacoes.Where(
                    fixacao =>
                    fixacao.Tipo == "Componentes de preço (CBOT, prêmio, câmbio)" && fixacao.PrecoCBOT.HasValue)
                    .Select(fixacao => fixacao.VolumeFixado)
                    .Sum();

            var fixacaoFixadoCambio =
                (decimal)fixacoes.Where(
                    fixacao =>
                    fixacao.Tipo == "Componentes de preço (CBOT, prêmio, câmbio)" && fixacao.Cambio.HasValue)
                    .Select(fixacao => fixacao.VolumeFixado)
                    .Sum();

            var fixacaoFixadoPremio =
                (decimal)fixacoes.Where(
                    fixacao =>
                    fixacao.Tipo == "Componentes de preço (CBOT, prêmio, câmbio)" && fixacao.Premio.HasValue)
                    .Select(fixacao => fixacao.VolumeFixado)
                    .Sum();

            var fixacaoPrecoFlat =
               (decimal)fixacoes.Where(fixacao => fixacao.Tipo == "Preço flat em R$/sc" && fixacao.PrecoFlat.HasValue).Select(fixacao => fixacao.VolumeFixado).Sum();

            var fixacaoPrecoFlatUS =
               (decimal)fixacoes.Where(fixacao => fixacao.Tipo == "Preço flat em US$/sc" && fixacao.PrecoFlatUS.HasValue).Select(fixacao => fixacao.VolumeFixado).Sum();



            // Each component is checked together with the flat volumes. The câmbio check adds only
            // the R$ flat volume; the CBOT and prêmio checks also add the US$ flat volume.
            // Example: contract 1000, R$ flat 600, a component fixation of 500 with CBOT and
            // prêmio set gives 600+0+500 = 1100 > 1000, so the prêmio check throws.
            if (fixacaoPrecoFlat + fixacaoFixadoCambio > contratoDeVenda.VolumeNegociado)
            {
                throw new Exception("A fixação excede o volume negociado no contrato!");
            }

            if (fixacaoPrecoFlat + fixacaoPrecoFlatUS + fixacaoFixadoCBOT > contratoDeVenda.VolumeNegociado)
            {
                throw new Exception("A fixação excede o volume negociado no contrato!");
            }

            if (fixacaoPrecoFlat + fixacaoPrecoFlatUS + fixacaoFixadoPremio > contratoDeVenda.VolumeNegociado)
            {
                throw new Exception("A fixação excede o volume negociado no contrato!");
            }

            // Returns a fresh copy of the fixation as stored, not the object passed in.
            return Consulta(fixacaoDePreco.Id);
        }

        public void Exclui(FixacaoDePreco fixacaoDePreco)
        {
            FixacaoDePrecoDAO.Delete(fixacaoDePreco);
        }

        /// <summary>
        /// Created with the manager and used only to read the sales contract in Salva.
        /// </summary>
        private readonly IRepositorio repositorio = new DataAccess.Context.Repositorio();

    }
}
