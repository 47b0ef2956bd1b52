/*
 * Builds and saves a farm-activity schedule grid: fields (lavouras) of one farm, crop year and
 * season as top rows, each with a tree of activities and one column per day. GetInitFiltro and
 * GetFiltro prepare the filter and its option lists. GetDTO runs a fixed pipeline: it saves
 * preferences, builds the date range and the tree, rolls child dates up to parents, builds day
 * columns, and then optionally drops empty days. CalculaDatas and RefreshColunas can be rerun on
 * an edited tree. Save writes the tree back recursively so that each parent gets its id before its
 * children are stored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Domain;
using Domain.entity;
using Domain.interfaces;
using DataAccess.Context;
using DataAccess.DAO;
using DataTransfer.DTO;
using DataAccess.Reader;
using Entity = DataAccess.Entity;
using DataAccess.Repository;
using DataAccess.Entity;
using Infra.Type;
using Infra.TypeExtension;
using Domain.Administracao;
using Constants;
using Constants.VO;
using Domain.ContabilidadeGerencial;

namespace BusinessObjects.manager
{
    public static partial class AtividadesAgricolasManager
    {
        #region Public

        public static FiltroAtividadesAgricolasDTO GetFiltro(FiltroAtividadesAgricolasDTO.FiltroDTO filtro)
        {
            FiltroAtividadesAgricolasDTO filtroDto = new FiltroAtividadesAgricolasDTO();

            filtroDto.Anos = new List<FiltroAtividadesAgricolasDTO.AnoAgricolaDTO>();

            // Crop years are listed newest first by their formatted name, so the first option is
            // the latest year.
            foreach (AnoAgricolaDTO ano in (new AnoAgricolaReader()).ListaAnos().OrderByDescending(c => c.AnoFormatado))
                filtroDto.Anos.Add(
                    new FiltroAtividadesAgricolasDTO.AnoAgricolaDTO()
                    {
                        IdAnoAgricola = ano.Id,
                        Nome = ano.AnoFormatado
                    });

            filtroDto.Empresas = new List<FiltroAtividadesAgricolasDTO.EmpresaDTO>();
            foreach (EmpresaBO empresa in repositorio.Empresas.ListaEmpresasPermitidas().OrderBy(c => c.Nome))
                filtroDto.Empresas.Add(
                    new FiltroAtividadesAgricolasDTO.EmpresaDTO()
                    {
                        IdEmpresa = empresa.Id,
                        Nome = empresa.Nome
                    });

            filtroDto.Fazendas = new List<FiltroAtividadesAgricolasDTO.FazendaDTO>();
            foreach (Fazenda fazenda in new FazendaDAO().Lista().OrderBy(c => c.Nome))
                filtroDto.Fazendas.Add(
                    new FiltroAtividadesAgricolasDTO.FazendaDTO()
                    {
                        IdFazenda = fazenda.Id,
                        Nome = fazenda.Nome,
                        IdEmpresa = fazenda.IdEmpresa
                    });

            // The season options depend on the MODELO_SAFRAS system parameter, and the same list
            // is used to pick the default season in GetInitFiltro.
            var modelo = repositorio.ParametrosDeSistema.ValorDeParametro("MODELO_SAFRAS");
            filtroDto.Safras = new List<FiltroAtividadesAgricolasDTO.SafraDTO>();
            foreach (var safra in SafraVO.Nomes(modelo))
            {
                // A season has no separate id, so its name serves as both the value and the label.
                filtroDto.Safras.Add(
                    new FiltroAtividadesAgricolasDTO.SafraDTO()
                    {
                        Safra = safra,
                        Nome = safra,
                    }
                );
            }

            // The chosen filter is copied back so the caller gets the option lists and the current
            // selection in one object.
            filtroDto.Filtro = new FiltroAtividadesAgricolasDTO.FiltroDTO()
            {
                IdUsuario = filtro.IdUsuario,
                IdAnoAgricola = filtro.IdAnoAgricola,
                Safra = filtro.Safra,
                IdEmpresa = filtro.IdEmpresa,
                IdFazenda = filtro.IdFazenda
            };

            return filtroDto;
        }

        public static FiltroAtividadesAgricolasDTO.FiltroDTO GetInitFiltro(int idUsuario, int idEmpresa)
        {
            var modelo = repositorio.ParametrosDeSistema.ValorDeParametro("MODELO_SAFRAS");
            FiltroAtividadesAgricolasDTO.FiltroDTO filtro = new FiltroAtividadesAgricolasDTO.FiltroDTO();
            // Year and season come from the user's saved preferences, which GetDTO rewrites
            // through updatePreferencias on every load.
            var prefAnoAgricola = new PreferenciaDeUsuarioRepository().ConsultaPreferencia(idUsuario, "ID_ANO_AGRICOLA");
            var prefSafra = new PreferenciaDeUsuarioRepository().ConsultaPreferencia(idUsuario, "SAFRA");

            filtro.IdUsuario = idUsuario;
            // With no saved year the id is 0.
            filtro.IdAnoAgricola = prefAnoAgricola == null ? 0 : prefAnoAgricola.ValorDaVariavel.ToInt();
            // With no saved season, the first name for the current model is used; this call fails
            // if the model yields no names.
            filtro.Safra = prefSafra == null ? SafraVO.Nomes(modelo).First() : prefSafra.ValorDaVariavel;
            filtro.IdEmpresa = idEmpresa;
            // The default farm is the company's first farm by name, or 0 when the company id is
            // not positive or the company has no farms. For example, farms "Boa Vista" and
            // "Alvorada" give the id of "Alvorada".
            filtro.IdFazenda = filtro.IdEmpresa > 0 && (new FazendaDAO().Lista(idEmpresa).Any()) ? new FazendaDAO().Lista(idEmpresa).OrderBy(c => c.Nome).FirstOrDefault().Id : 0;

            return filtro;
        }

        public static AtividadesAgricolasDTO GetDTO(FiltroAtividadesAgricolasDTO.FiltroDTO filtro)
        {
            AtividadesAgricolasDTO dto = new AtividadesAgricolasDTO();

            dto.DuracaoMaximaDeAtividade = repositorio.ParametrosDeSistema.ValorDeParametroAsInt("DURACAO_MAXIMA_DE_ATIVIDADE");

            // Steps run in order because each uses the previous result: columns need Datas and the
            // tree, and rolled-up dates must exist before columns mark HasAtividade. The empty-day
            // cleanup needs the columns.
            updatePreferencias(filtro);
            loadDatas(filtro, dto);

            loadLavouras(filtro, dto);

            // Parent rows get their span from their children here, before any column is built.
            CalculaDatas(dto.Itens);

            loadColunas(dto, dto.Itens);
            cleanDatasSemAtividades(filtro, dto);

            return dto;
        }

        /// <summary>
        /// Works bottom-up: each item's children are computed first, so a parent always sees its
        /// children's final spans. Deleted items are skipped and are not counted as children.
        /// </summary>
        public static void CalculaDatas(List<AtividadesAgricolasDTO.ItemDTO> itens)
        {
            foreach (var item in itens.Where(c => c.State != State.Deleted))
            {
                CalculaDatas(item.Itens);

                // A parent's start is the earliest start among its non-deleted children, and its
                // end is the latest child end. If a child starts after that end, the end moves to
                // that later start. Min and Max on nullable dates ignore nulls. For example,
                // children 1–5 Mar and 8 Mar with no end give 1–8 Mar.
                if (item.Itens.Count > 0)
                {
                    DateTime? dataInicio = ItensNaoExcluidos(item.Itens).Min(c => c.DataInicio);
                    DateTime? dataUltimoIncio = ItensNaoExcluidos(item.Itens).Max(c => c.DataInicio);

                    DateTime? dataTermino = ItensNaoExcluidos(item.Itens).Min(c => c.DataTermino);
                    DateTime? dataUltimoTermino = ItensNaoExcluidos(item.Itens).Max(c => c.DataTermino);

                    dataInicio = dataInicio;
                    dataTermino = dataUltimoTermino;

                    if (dataTermino < dataInicio) dataInicio = dataInicio;
                    if (dataUltimoIncio > dataTermino) dataTermino = dataUltimoIncio;

                    item.DataInicio = dataInicio;
                    item.DataTermino = dataTermino;
                }
                else if (item.IsLavoura)
                {
                    item.DataInicio = null;
                    item.DataTermino = null;
                }
            }
        }

        /// <summary>
        /// Recomputes only the HasAtividade flags against the current dates, keeping the existing
        /// columns. Call it after CalculaDatas once dates have been edited.
        /// </summary>
        public static void RefreshColunas(List<AtividadesAgricolasDTO.ItemDTO> itens)
        {
            foreach (var item in itens.Where(c => c.State != State.Deleted))
            {
                foreach (var coluna in item.Colunas)
                    coluna.HasAtividade = coluna.Data.Between(item.DataInicio, item.DataTermino);

                RefreshColunas(item.Itens);
            }
        }

        /// <summary>
        /// Activities of the current filter are loaded once and matched by id for updates and
        /// deletes. The top-level items are fields, which are not saved themselves.
        /// </summary>
        public static bool Save(FiltroAtividadesAgricolasDTO.FiltroDTO filtro, List<AtividadesAgricolasDTO.ItemDTO> itensDto, out String errorMessage)
        {
            errorMessage = string.Empty;

            var atividades = getAtividades(filtro);

            foreach (var itemMae in itensDto)
                foreach (var item in itemMae.Itens)
                {
                    // Direct children of a field are root activities, so their parent id is
                    // cleared before the recursive save.
                    item.IdAtividadeMae = null;

                    save(atividades, item);
                }

            return true;
        }
        
        /// <summary>
        /// Extension method, usable on any item list, that returns a new list without the items
        /// marked Deleted.
        /// </summary>
        public static List<AtividadesAgricolasDTO.ItemDTO> ItensNaoExcluidos(this List<AtividadesAgricolasDTO.ItemDTO> itens)
        {
            return itens.Where(c => c.State != State.Deleted).ToList();
        }

        #endregion

        #region Private

        private static void loadDatas(FiltroAtividadesAgricolasDTO.FiltroDTO filtroDto, AtividadesAgricolasDTO dto)
        {
            var preferenciaInicio = new PreferenciaDeUsuarioRepository().ConsultaPreferencia(filtroDto.IdUsuario, "ATIVIDADES_AGRICOLAS_DATA_INICIAL");
            // The key must match the one under which PreferenciasDeAtividadesAgricolasManager
            // stores the end date.
            var preferenciaTermino = new PreferenciaDeUsuarioRepository().ConsultaPreferencia(filtroDto.IdUsuario, "ATIVIDADES_AGRICOLAS_DATA_FINAL");

            // Dates come from the user's preferences. Without a start, today is used; without an
            // end, the range spans start plus 10 days. For example, a start of 1 Mar with no end
            // gives 11 columns, 1 through 11 Mar.
            DateTime dataInicio = preferenciaInicio == null ? DateTime.Today : preferenciaInicio.ValorDaVariavel.ToDateTime().Value;
            DateTime dataTermino = preferenciaTermino == null ? dataInicio.AddDays(10) : preferenciaTermino.ValorDaVariavel.ToDateTime().Value;

            var data = dataInicio;

            dto.Datas = new List<DateTime>();
            // One entry is added per day, and both ends are included.
            for (; data <= dataTermino; data =data.AddDays(1))
            {
                dto.Datas.Add(data);
            }
        }

        /// <summary>
        /// The fields of the selected farm, crop year and season become the top-level items, each
        /// holding its tree of activities: root activities (no parent) at level 1, their children
        /// below them.
        /// </summary>
        private static void loadLavouras(FiltroAtividadesAgricolasDTO.FiltroDTO filtro, AtividadesAgricolasDTO dto)
        {
            var db = WorkingUnit.GetDb();
            var lavouras = new LavouraDAO().Lista(db)
                .Where(lavoura => lavoura.IdFazenda == filtro.IdFazenda &&
                    lavoura.IdAnoAgricola == filtro.IdAnoAgricola &&
                    lavoura.Safra == filtro.Safra)
                .OrderBy(lavoura => lavoura.Caption)
                .ToList();

            // Each activity becomes a DTO with an empty child list, and the tree is linked from
            // these objects. The query order carries over, so siblings appear in Ordem order.
            var atividades = getAtividades(filtro).Select(atividade => new AtividadesAgricolasDTO.ItemDTO()
            {
                IdAtividade = atividade.Id,
                IdLavoura = atividade.IdLavoura,
                IdAtividadeMae = atividade.IdAtividadeMae,
                Descricao = atividade.Nome,
                Ordem = atividade.Ordem,
                DataInicio = atividade.DataInicio,
                DataTermino = atividade.DataTermino,
                Duracao = atividade.Duracao,
                RecursoProprio = atividade.RecursoProprio,
                IdOperador = atividade.IdOperador,
                IdItemDeImobilizado = atividade.IdItemDeImobilizado,
                IdItemDeImobilizado2 = atividade.IdItemDeImobilizado2,
                Itens = new List<AtividadesAgricolasDTO.ItemDTO>()
            }).ToList();

            dto.Itens = new List<AtividadesAgricolasDTO.ItemDTO>();
            foreach (var lavoura in lavouras)
            {
                var itemLavoura = new AtividadesAgricolasDTO.ItemDTO()
                {
                    IsLavoura = true,
                    IdLavoura = lavoura.Id,
                    Descricao = lavoura.Caption,
                    Nivel = 0,
                    Itens = new List<AtividadesAgricolasDTO.ItemDTO>()
                };
                dto.Itens.Add(itemLavoura);

                // Only root activities of this field start a branch. Deeper activities are
                // attached by loadAtividadesFilhas.
                foreach (var atividade in atividades.Where(c => c.IdLavoura == lavoura.Id && c.IdAtividadeMae == null))
                {
                    atividade.Nivel = 1;
                    atividade.ItemMae = itemLavoura;
                    itemLavoura.Itens.Add(atividade);

                    loadAtividadesFilhas(atividade, 2, atividade.IdAtividade.Value, atividades);
                }
            }
        }

        /// <summary>
        /// Depth-first. Each child of idAtividadeMae gets the next level and a back-reference to
        /// its parent, and its own children are then attached one level deeper.
        /// </summary>
        private static void loadAtividadesFilhas(AtividadesAgricolasDTO.ItemDTO itemMae, int nivel, int idAtividadeMae, List<AtividadesAgricolasDTO.ItemDTO> atividades)
        {
            foreach (var item in atividades.Where(c => c.IdAtividadeMae == idAtividadeMae))
            {
                item.Nivel = nivel;
                item.ItemMae = itemMae;
                itemMae.Itens.Add(item);

                loadAtividadesFilhas(item, nivel + 1, item.IdAtividade.Value, atividades);
            }
        }

        /// <summary>
        /// Every item at every depth gets one column per date in dto.Datas. A column is flagged
        /// when the date falls within the item's start and end.
        /// </summary>
        private static void loadColunas(AtividadesAgricolasDTO dto, List<AtividadesAgricolasDTO.ItemDTO> itens)
        {
            foreach (AtividadesAgricolasDTO.ItemDTO item in itens)
            {
                item.Colunas = new List<AtividadesAgricolasDTO.ColunaDTO>();

                foreach (var data in dto.Datas)
                {
                    item.Colunas.Add(
                        new AtividadesAgricolasDTO.ColunaDTO()
                        {
                            Data = data,
                            HasAtividade = data.Between(item.DataInicio, item.DataTermino)
                        });
                }

                loadColunas(dto, item.Itens);
            }
        }

        /// <summary>
        /// Runs only when the user preference ATIVIDADES_AGRICOLAS_APENAS_DATAS_ACIONADAS is "1".
        /// It then removes each day with no flagged column anywhere in the tree, from both the row
        /// columns and dto.Datas.
        /// </summary>
        private static void cleanDatasSemAtividades(FiltroAtividadesAgricolasDTO.FiltroDTO filtro, AtividadesAgricolasDTO dto)
        {
            var preferenciaApenasDatasComAcionamento = new PreferenciaDeUsuarioRepository().ConsultaPreferencia(filtro.IdUsuario, "ATIVIDADES_AGRICOLAS_APENAS_DATAS_ACIONADAS");
            var hasApenasDatasComAcionamento = preferenciaApenasDatasComAcionamento != null && preferenciaApenasDatasComAcionamento.ValorDaVariavel == "1";

            if (!hasApenasDatasComAcionamento) return;

            // The bounds are read before the loop because the loop removes entries from dto.Datas.
            var inicio = dto.Datas.First();
            var termino = dto.Datas.Last();

            for (DateTime data = inicio; data <= termino; data = data.AddDays(1))
            {
                if (!hasAtividade(data, dto.Itens))
                {
                    removeColuna(data, dto.Itens);
                    dto.Datas.Remove(data);
                }
            }
        }

        /// <summary>
        /// Searches the whole tree, descendants first, and stops at the first item that has a
        /// flagged column for the date.
        /// </summary>
        private static bool hasAtividade(DateTime data, List<AtividadesAgricolasDTO.ItemDTO> itens)
        {
            foreach (var item in itens)
            {
                if (hasAtividade(data, item.Itens)) return true;

                if (item.Colunas.Any(c => c.Data.Equals(data) && c.HasAtividade)) return true;
            }

            return false;
        }

        /// <summary>
        /// Removes the column for the given date from every item at every depth, so that rows stay
        /// aligned with dto.Datas.
        /// </summary>
        private static void removeColuna(DateTime data, List<AtividadesAgricolasDTO.ItemDTO> itens)
        {
            foreach (var item in itens)
            {
                for (int i = 0; i < item.Colunas.Count; i++)
                    if (item.Colunas[i].Data.Equals(data))
                        item.Colunas.RemoveAt(i);

                removeColuna(data, item.Itens);
            }
        }

        /// <summary>
        /// Returns every activity whose field matches the farm, crop year and season of the filter.
        /// Rows are ordered by parent id and then Ordem, which sets the sibling order when the tree
        /// is built.
        /// </summary>
        private static List<AtividadeAgricolaEntity> getAtividades(FiltroAtividadesAgricolasDTO.FiltroDTO filtro)
        {
            var db = WorkingUnit.GetDb();
            var tableAtividade = db.GetTable<AtividadeAgricolaEntity>();
            var tableLavoura = db.GetTable<Lavoura>();

            var query = (from atividade in tableAtividade
                         join lavoura in tableLavoura on atividade.IdLavoura equals lavoura.Id
                         where lavoura.IdFazenda == filtro.IdFazenda &&
                             lavoura.IdAnoAgricola == filtro.IdAnoAgricola &&
                             lavoura.Safra.Equals(filtro.Safra)
                         orderby atividade.IdAtividadeMae, atividade.Ordem
                         select atividade);

            return query.ToList();
        }

        /// <summary>
        /// The parent is saved before its children so its id can be passed to them as
        /// IdAtividadeMae. Children of a deleted item receive 0 as their parent id. A deleted item
        /// is removed only after its children are processed, and only when it already has an id.
        /// </summary>
        private static void save(List<AtividadeAgricolaEntity> atividades, AtividadesAgricolasDTO.ItemDTO item)
        {
            Entity.AtividadeAgricolaEntity atividade = null;

            if (item.State != State.Deleted)
            {
                // Existing activities are looked up in the list loaded for the filter. An item
                // with id 0 gets a new entity.
                atividade = item.IdAtividade != 0 ? atividades.FirstOrDefault(c => c.Id == item.IdAtividade) : new AtividadeAgricolaEntity();

                atividade.IdLavoura = item.IdLavoura;
                atividade.IdAtividadeMae = item.IdAtividadeMae;
                atividade.Nome = item.Descricao;
                atividade.Ordem = item.Ordem;
                atividade.DataInicio = item.DataInicio;
                atividade.DataTermino = item.DataTermino;
                atividade.Duracao = item.Duracao;
                atividade.RecursoProprio = item.RecursoProprio;
                atividade.IdOperador = item.IdOperador;
                atividade.IdItemDeImobilizado = item.IdItemDeImobilizado;
                atividade.IdItemDeImobilizado2 = item.IdItemDeImobilizado2;

                GenericDAO<AtividadeAgricolaEntity>.Save(atividade);
            }

            foreach (var subItem in item.Itens)
            {
                subItem.IdAtividadeMae = atividade != null ? atividade.Id : 0;
                save(atividades, subItem);
            }

            if (item.State == State.Deleted)
            {
                if (item.IdAtividade > 0)
                {
                    atividade = atividades.FirstOrDefault(c => c.Id == item.IdAtividade);
                    GenericDAO<AtividadeAgricolaEntity>.Delete(atividade);
                }
            }
        }

        /// <summary>
        /// Stores the current year and season as preferences so that GetInitFiltro restores them on
        /// the next visit.
        /// </summary>
        private static void updatePreferencias(FiltroAtividadesAgricolasDTO.FiltroDTO filtroDto)
        {
            PreferenciaDeUsuarioDTO anoAgricolaDto = new PreferenciaDeUsuarioFactory().Cria(filtroDto.IdUsuario, "ID_ANO_AGRICOLA", filtroDto.IdAnoAgricola);
            PreferenciaDeUsuarioDTO safraDto = new PreferenciaDeUsuarioFactory().Cria(filtroDto.IdUsuario, "SAFRA", filtroDto.Safra);

            new PreferenciaDeUsuarioRepository().SalvaPreferencia(anoAgricolaDto);
            new PreferenciaDeUsuarioRepository().SalvaPreferencia(safraDto);
        }
        #endregion

        #region Variaveis

        /// <summary>
        /// Shared by all calls, giving access to system parameters and the companies the user may
        /// see.
        /// </summary>
        static private readonly IRepositorio repositorio = new Repositorio();

        #endregion
    }
}
