/*
 * Holds one data export as a header (type, period, user, business unit and a summary line) plus an
 * ordered list of text items, and flattens it into a DTO. Items added through AdicionaItem copy
 * the export's current Id and repository and subscribe to its PropertyChanged event. When the
 * export later raises a change named Id or Repositorio, each item copies the new value, so items
 * can be added before the export has its Id. GeraDTO copies the header and the items in list
 * order.
 */
using Constants;
using DataTransfer.DTO;
using Domain.Financeiro;
using Infra;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Domain.Integracao
{
    public class ExportacaoDeDadosBO : BasicBO
    {
        public string Tipo { get; set; }
        public DateTime DataEHora { get; set; }
        public int IdUsuario { get; set; }
        public int IdUnidadeDeNegocio { get; set; }
        public DateTime DataInicial { get; set; }
        public DateTime DataFinal { get; set; }
        public string Sumario { get; set; }

        /// <summary>
        /// Copying Id and the repository first covers values the export already has, and the
        /// subscription covers later changes; without the subscription, an item added before the
        /// export gets its Id would keep the old IdExportacao.
        /// </summary>
        public void AdicionaItem(Item item)
        {
            item.IdExportacao = this.Id;
            item.Repositorio = repositorio;
            this.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(item.ImportacaoChanged);
            this.Itens.Add(item);
        }

        public void AdicionaItens(IEnumerable<Item> itens)
        {
            foreach (var item in itens)
            {
                AdicionaItem(item);
            }
        }

        /// <summary>
        /// NomeDoUsuario is read from the session user, not looked up from IdUsuario, so it
        /// reflects whoever is logged in when the DTO is built.
        /// </summary>
        public ExportacaoDeDadosDTO GeraDTO()
        {
            var dto = new ExportacaoDeDadosDTO
            {
                DataEHora = this.DataEHora,
                DataFinal = this.DataFinal,
                DataInicial = this.DataInicial,
                Id = this.Id,
                IdUnidadeDeNegocio = this.IdUnidadeDeNegocio,
                IdUsuario = this.IdUsuario,
                NomeDoUsuario = UsuarioDaSessao.Nome,
                Sumario = this.Sumario,
                Tipo = this.Tipo,
                Itens = new List<ExportacaoDeDadosDTO.Item>()
            };
            foreach (var item in this.Itens)
            {
                var itemDTO = new ExportacaoDeDadosDTO.Item
                {
                    Dados = item.Dados,
                    Id = item.Id,
                    IdExportacao = item.IdExportacao,
                    Sequencia = item.Sequencia
                };
                dto.Itens.Add(itemDTO);
            }

            return dto;
        }

        public List<Item> Itens { get; } = new List<Item>();

        public class Item : BasicBO
        {
            public int IdExportacao { get; set; }
            public int Sequencia { get; set; }
            public string Dados { get; set; }

            /// <summary>
            /// Keeps the item in step with its parent export; property names other than Id and
            /// Repositorio are ignored.
            /// </summary>
            public void ImportacaoChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
            {
                switch (e.PropertyName)
                {
                    case "Id":
                        this.IdExportacao = (sender as ExportacaoDeDadosBO).Id;
                        break;

                    case "Repositorio":
                        this.repositorio = (sender as ExportacaoDeDadosBO).Repositorio;
                        break;
                }
            }
        }
    }
}
