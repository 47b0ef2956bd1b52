/*
 * Converts a batch of Nuntec fuelings into unsaved AbastecimentoDeCombustivelBO objects by
 * matching each fueling's codes against stock items, active assets, storage locations and
 * agricultural operations. Lookup tables are loaded once per call and fuelings are handled in
 * start-time order. Problems across the whole batch are gathered into a single exception, and the
 * list is returned only when every fueling resolved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Infra.TypeExtension;

namespace Domain.Frota
{
    public class AbastecimentoDeCombustivelBuilder
    {
        private readonly interfaces.IRepositorio repositorio;

        public AbastecimentoDeCombustivelBuilder(interfaces.IRepositorio repositorio)
        {
            this.repositorio = repositorio;
        }

        public List<AbastecimentoDeCombustivelBO> Build(Nuntec.fuelings fuelings)
        {
            // Returns an empty list, without touching the repository, when the batch has no items.
            if (fuelings.Itens == null || !fuelings.Itens.Any())
                return new List<AbastecimentoDeCombustivelBO>();

            var abastecimentos = new List<AbastecimentoDeCombustivelBO>();
            var erros = new StringBuilder();

            var usuarioDaSessao = repositorio.Usuarios.ConsultaUsuarioDaSessao();
            // Records without a Nuntec code are dropped. ToDictionary throws ArgumentException if
            // two records share a code, failing the whole batch. Only active assets are loaded, so
            // a fueling for an inactive asset is reported as not registered.
            var itensDeEstoque = repositorio.ItensDeEstoque.Lista().Where(i => i.InfoCombustivel?.CodigoNuntec != null).ToDictionary(i => i.InfoCombustivel.CodigoNuntec);
            var itensDeImobilizado = repositorio.ItensDoImobilizado.ListaItensAtivos().Where(i => i.CodigoNuntec != null).ToDictionary(i => i.CodigoNuntec);
            var locaisDeArmazenagem = repositorio.LocaisDeArmazenagem.ListaLocais().Where(l => l.CodigoNuntec != null).ToDictionary(l => l.CodigoNuntec);
            var operacoesAgricolas = repositorio.OperacoesAgricolas.Lista().Where(o => o.CodigoNuntec != null).ToDictionary(o => o.CodigoNuntec);

            foreach (var fueling in fuelings.Itens.OrderBy(f => f.StartAt))
            {
                var errosItem = new StringBuilder();
                var anoAgricola = repositorio.AnosAgricolas.ConsultaAno(fueling.StartAt.Date);
                if (anoAgricola == null)
                    errosItem.AppendLine($"Fueling id {fueling.Id}: Ano exercício relativo a {fueling.StartAt.Date:dd/MM/yyyy} não cadastrado");

                var itemDeEstoque = itensDeEstoque.ContainsKey(fueling.Pointing.FuelId.ToInt()) ? itensDeEstoque[fueling.Pointing.FuelId.ToInt()] : null;
                if (itemDeEstoque == null)
                    errosItem.AppendLine($"Fueling id {fueling.Id}: Item de estoque relacionado ao código Nuntec {fueling.Pointing.FuelId} não cadastrado");

                var itemDeImobilizado = itensDeImobilizado.ContainsKey(fueling.VehicleId) ? itensDeImobilizado[fueling.VehicleId] : null;
                if (itemDeImobilizado == null)
                    errosItem.AppendLine($"Fueling id {fueling.Id}: Veículo/máquina relacionado ao código Nuntec {fueling.VehicleId} não cadastrado");

                var localDeArmazenagem = locaisDeArmazenagem.ContainsKey(fueling.Station) ? locaisDeArmazenagem[fueling.Station] : null;
                if (localDeArmazenagem == null)
                    errosItem.AppendLine($"Fueling id {fueling.Id}: Local de armazenagem relacionado ao código Nuntec {fueling.Station} não cadastrado");

                // An OperationId of zero or less means no operation and is not an error, but a
                // positive id must match a registered operation.
                var operacao = fueling.OperationId > 0 && operacoesAgricolas.ContainsKey(fueling.OperationId) ? operacoesAgricolas[fueling.OperationId] : null;
                if (fueling.OperationId > 0 && operacao == null)
                    errosItem.AppendLine($"Fueling id {fueling.Id}: Operação relacionada ao código Nuntec {fueling.OperationId} não cadastrado");
                
                // A fueling with any error is skipped, but the loop continues so the problems of
                // every fueling are reported together.
                if (errosItem.Length > 0)
                {
                    erros.Append(errosItem);
                    continue;
                }

                var abastecimento = new AbastecimentoDeCombustivelBO
                {
                    DataEHora = fueling.StartAt,
                    DataReferencia = fueling.StartAt.Date,
                    HorimetroOdometro = (int)(fueling.Hourmeter > 0 ? fueling.Hourmeter : fueling.Odometer),
                    IdAnoAgricola = anoAgricola.Id,
                    IdItemDeEstoque = itemDeEstoque.Id,
                    IdItemDeImobilizado = itemDeImobilizado.Id,
                    IdLocalDeArmazenagem = localDeArmazenagem.Id,
                    IdOperacao = operacao?.Id,
                    IdOrigem = fueling.Id,
                    IdUsuario = usuarioDaSessao.Id,
                    Origem = "Nuntec",
                    Quantidade = -fueling.Pointing.Amount,
                    Repositorio = repositorio
                };

                abastecimentos.Add(abastecimento);
            }

            if (erros.Length > 0)
                throw new Exception(erros.ToString());
            else
                return abastecimentos;
        }
    }
}
