/*
 * Builds ExtendedSelectableList instances from many record, DTO, proxy and value-object
 * collections, with one overload per source type, chosen at compile time from the argument's
 * static type. Each overload creates an empty list and adds one SelectableItem per source element
 * through AddItem, in enumeration order. Then, when selectedIds is not null, it calls
 * ApplySelectedIds, so exactly the items whose Id is listed end up selected. Most overloads hand
 * item construction to SelectableItemFactory.Cria, and the later ones build SelectableItem inline,
 * composing Caption from source fields. With null selectedIds, Selected stays as item construction
 * left it.
 */
using System;
using System.Collections.Generic;
using DataTransfer.DTO;
using Constants.VO;
using Domain.entity;
using DataTransfer.Proxy;

namespace Domain.selectable
{
    /// <summary>
    /// Holds no fields, and every Create builds a new list on each call.
    /// </summary>
    public class ExtendedSelectableListFactory
    {
        /// <summary>
        /// Each string goes to Cria on its own, and the Id it receives is decided there;
        /// selectedIds can only match those Ids. A null itens throws as soon as foreach starts.
        /// </summary>
        public ExtendedSelectableList Create(IEnumerable<string> itens, List<int> selectedIds)
        {
            
            // A new factory is created per call, so no factory state carries over between calls.
            SelectableItemFactory selectableItemFactory = new SelectableItemFactory();
            ExtendedSelectableList itensSelectable = new ExtendedSelectableList();
                                  
            foreach (string item in itens)
            {                                
                // Items are appended in the order the sequence yields them, and the sequence is
                // enumerated once.
                itensSelectable.AddItem(selectableItemFactory.Cria(item));
            }

            // The null check lets callers skip preselection. ApplySelectedIds would throw on null,
            // while an empty non-null list leaves every item unselected.
            if (selectedIds != null)
                itensSelectable.ApplySelectedIds(selectedIds);
            return itensSelectable;
        }   

        /// <summary>
        /// Stock items go through the ItemDeEstoqueDTO overload of Cria, and selection matching
        /// then uses whatever Id that overload assigns.
        /// </summary>
        public ExtendedSelectableList Create(IEnumerable<ItemDeEstoqueDTO> itensDeEstoque, List<int> selectedIds)
        {
            SelectableItemFactory selectableItemFactory = new SelectableItemFactory();
            ExtendedSelectableList itensSelectable = new ExtendedSelectableList();

            foreach (ItemDeEstoqueDTO item in itensDeEstoque)
            {                
                itensSelectable.AddItem(selectableItemFactory.Cria(item));
            }

            // Selection runs only after every item has been added, because ApplySelectedIds
            // touches only items already in the list.
            if (selectedIds != null)
                itensSelectable.ApplySelectedIds(selectedIds);
            return itensSelectable;
        }   

        /// <summary>
        /// Storage locations follow the same build-then-select steps; only the Cria overload that
        /// receives each element differs.
        /// </summary>
        public ExtendedSelectableList Create(IEnumerable<LocalDeArmazenagemDTO> locaisDeArmazenagem, List<int> selectedIds)
        {
            SelectableItemFactory selectableItemFactory = new SelectableItemFactory();
            ExtendedSelectableList locaisDeArmazenagemSelectable = new ExtendedSelectableList();

            foreach (LocalDeArmazenagemDTO localDeArmazenagem in locaisDeArmazenagem)
            {
                locaisDeArmazenagemSelectable.AddItem(selectableItemFactory.Cria(localDeArmazenagem));
            }

            if (selectedIds != null)
                locaisDeArmazenagemSelectable.ApplySelectedIds(selectedIds);
            return locaisDeArmazenagemSelectable;
        }

        /// <summary>
        /// Companies with repeated Ids are all kept. A listed Id then selects every item carrying
        /// it, and GetItem on that Id throws.
        /// </summary>
        public ExtendedSelectableList Create(IEnumerable<EmpresaDTO> empresas, List<int> selectedIds)
        {
            SelectableItemFactory selectableItemFactory = new SelectableItemFactory();
            ExtendedSelectableList empresasSelectable = new ExtendedSelectableList();

            foreach (EmpresaDTO empresa in empresas)
            {
                empresasSelectable.AddItem(selectableItemFactory.Cria(empresa));
            }

            if (selectedIds != null)
                empresasSelectable.ApplySelectedIds(selectedIds);
            return empresasSelectable;
        }

        /// <summary>
        /// An empty source yields an empty list, and ApplySelectedIds on it changes nothing.
        /// </summary>
        public ExtendedSelectableList Create(IEnumerable<UnidadeDeNegocioDTO> unidadesDeNegocio, List<int> selectedIds)
        {
            SelectableItemFactory selectableItemFactory = new SelectableItemFactory();
            ExtendedSelectableList unidadesDeNegocioSelectable = new ExtendedSelectableList();

            foreach (UnidadeDeNegocioDTO unidadeDeNegocio in unidadesDeNegocio)
            {
                unidadesDeNegocioSelectable.AddItem(selectableItemFactory.Cria(unidadeDeNegocio));
            }

            if (selectedIds != null)
                unidadesDeNegocioSelectable.ApplySelectedIds(selectedIds);
            return unidadesDeNegocioSelectable;
        }

        /// <summary>
        /// If Cria throws for any element, the exception leaves this method and the partly built
        /// list is discarded.
        /// </summary>
        public ExtendedSelectableList Create(IEnumerable<CentroDeCustoDTO> centrosDeCustos, List<int> selectedIds)
        {
            SelectableItemFactory selectableItemFactory = new SelectableItemFactory();
            ExtendedSelectableList centrosDeCustosSelectable = new ExtendedSelectableList();

            foreach (CentroDeCustoDTO centroDeCustos in centrosDeCustos)
            {
                centrosDeCustosSelectable.AddItem(selectableItemFactory.Cria(centroDeCustos));
            }

            if (selectedIds != null)
                centrosDeCustosSelectable.ApplySelectedIds(selectedIds);
            return centrosDeCustosSelectable;
        }

        /// <summary>
        /// OrcamentoProxy elements are passed straight to their own Cria overload, with no mapping
        /// to a DTO here.
        /// </summary>
        public ExtendedSelectableList Create(IEnumerable<OrcamentoProxy> orcamentos, List<int> selectedIds)
        {
            SelectableItemFactory selectableItemFactory = new SelectableItemFactory();
            ExtendedSelectableList orcamentosSelectable = new ExtendedSelectableList();

            foreach (OrcamentoProxy orcamento in orcamentos)
            {
                orcamentosSelectable.AddItem(selectableItemFactory.Cria(orcamento));
            }

            if (selectedIds != null)
                orcamentosSelectable.ApplySelectedIds(selectedIds);
            return orcamentosSelectable;
        }

        /// <summary>
        /// Users are converted one by one, and each item's Id and Caption come from the UsuarioDTO
        /// overload of Cria.
        /// </summary>
        public ExtendedSelectableList Create(IEnumerable<UsuarioDTO> usuarios, List<int> selectedIds)
        {
            SelectableItemFactory selectableItemFactory = new SelectableItemFactory();
            ExtendedSelectableList usuariosSelectable = new ExtendedSelectableList();

            foreach (UsuarioDTO usuario in usuarios)
            {
                usuariosSelectable.AddItem(selectableItemFactory.Cria(usuario));
            }

            if (selectedIds != null)
                usuariosSelectable.ApplySelectedIds(selectedIds);
            return usuariosSelectable;
        }

        /// <summary>
        /// Units of measure use the same sequence: build every item first, then preselect by Id
        /// when selectedIds is given.
        /// </summary>
        public ExtendedSelectableList Create(IEnumerable<UnidadeDeMedidaDTO> unidadesDeMedida, List<int> selectedIds)
        {
            SelectableItemFactory selectableItemFactory = new SelectableItemFactory();
            ExtendedSelectableList unidadesDeMedidaSelectable = new ExtendedSelectableList();

            foreach (UnidadeDeMedidaDTO unidadeDeMedida in unidadesDeMedida)
            {
                unidadesDeMedidaSelectable.AddItem(selectableItemFactory.Cria(unidadeDeMedida));
            }

            if (selectedIds != null)
                unidadesDeMedidaSelectable.ApplySelectedIds(selectedIds);
            return unidadesDeMedidaSelectable;
        }

        /// <summary>
        /// ClienteFornecedorProxy and ClienteFornecedorDTO each have an overload. The compiler
        /// picks one from the declared element type, and each calls its matching Cria overload.
        /// </summary>
        public ExtendedSelectableList Create(IEnumerable<ClienteFornecedorProxy> fornecedores, List<int> selectedIds)
        {
            SelectableItemFactory selectableItemFactory = new SelectableItemFactory();
            ExtendedSelectableList fornecedoresSelectable = new ExtendedSelectableList();

            foreach (ClienteFornecedorProxy fornecedor in fornecedores)
            {
                fornecedoresSelectable.AddItem(selectableItemFactory.Cria(fornecedor));
            }

            if (selectedIds != null)
                fornecedoresSelectable.ApplySelectedIds(selectedIds);
            return fornecedoresSelectable;
        }

        /// <summary>
        /// The DTO counterpart of the proxy overload above, with identical build and selection
        /// steps.
        /// </summary>
        public ExtendedSelectableList Create(IEnumerable<ClienteFornecedorDTO> clientesFornecedores, List<int> selectedIds)
        {
            SelectableItemFactory selectableItemFactory = new SelectableItemFactory();
            ExtendedSelectableList fornecedoresSelectable = new ExtendedSelectableList();

            foreach (ClienteFornecedorDTO clienteFornecedor in clientesFornecedores)
            {
                fornecedoresSelectable.AddItem(selectableItemFactory.Cria(clienteFornecedor));
            }

            if (selectedIds != null)
                fornecedoresSelectable.ApplySelectedIds(selectedIds);
            return fornecedoresSelectable;
        }

        /// <summary>
        /// Document models are converted through Cria, and the list keeps the order in which the
        /// sequence yields them.
        /// </summary>
        public ExtendedSelectableList Create(IEnumerable<ModeloDeDocumentoDTO> modelos, List<int> selectedIds)
        {
            SelectableItemFactory selectableItemFactory = new SelectableItemFactory();
            ExtendedSelectableList modelosSelectable = new ExtendedSelectableList();

            foreach (ModeloDeDocumentoDTO modelo in modelos)
            {
                modelosSelectable.AddItem(selectableItemFactory.Cria(modelo));
            }

            if (selectedIds != null)
                modelosSelectable.ApplySelectedIds(selectedIds);
            return modelosSelectable;
        }

        /// <summary>
        /// Stock groups follow the same pattern; a null selectedIds leaves each item's Selected as
        /// Cria set it.
        /// </summary>
        public ExtendedSelectableList Create(IEnumerable<GrupoDeEstoqueDTO> grupos, List<int> selectedIds)
        {
            SelectableItemFactory selectableItemFactory = new SelectableItemFactory();
            ExtendedSelectableList gruposSelectable = new ExtendedSelectableList();

            foreach (GrupoDeEstoqueDTO grupo in grupos)
            {
                gruposSelectable.AddItem(selectableItemFactory.Cria(grupo));
            }

            if (selectedIds != null)
                gruposSelectable.ApplySelectedIds(selectedIds);
            return gruposSelectable;
        }
        
        /// <summary>
        /// Evento is a type nested in EventosDeFolhaDePagamentoDTO, named with its full namespace
        /// path in both the signature and the loop.
        /// </summary>
        public ExtendedSelectableList Create(IEnumerable<DataTransfer.DTO.EventosDeFolhaDePagamentoDTO.Evento> eventos, List<int> selectedIds)
        {
            SelectableItemFactory selectableItemFactory = new SelectableItemFactory();
            ExtendedSelectableList eventosSelectable = new ExtendedSelectableList();

            foreach (DataTransfer.DTO.EventosDeFolhaDePagamentoDTO.Evento evento in eventos)
            {
                eventosSelectable.AddItem(selectableItemFactory.Cria(evento));
            }

            if (selectedIds != null)
                eventosSelectable.ApplySelectedIds(selectedIds);
            return eventosSelectable;
        }

        /// <summary>
        /// Takes the summary DTO itself rather than a sequence and walks its Pesagens collection,
        /// so a null pesagens or a null Pesagens throws. The same isSaida value goes to Cria for
        /// every weighing in the list.
        /// </summary>
        public ExtendedSelectableList Create(SumariosDePesagensDTO pesagens, List<int> selectedIds, bool isSaida)
        {
            SelectableItemFactory selectableItemFactory = new SelectableItemFactory();
            ExtendedSelectableList itensSelectable = new ExtendedSelectableList();

            foreach (SumariosDePesagensDTO.Pesagem pesagem in pesagens.Pesagens)
            {
                itensSelectable.AddItem(selectableItemFactory.Cria(pesagem, isSaida));
            }

            if (selectedIds != null)
                itensSelectable.ApplySelectedIds(selectedIds);
            return itensSelectable;
        }
        
        /// <summary>
        /// Checking accounts are converted by the ContaCorrenteDTO overload of Cria and preselected
        /// by Id afterwards.
        /// </summary>
        public ExtendedSelectableList Create(IEnumerable<ContaCorrenteDTO> contasCorrentes, List<int> selectedIds)
        {
            SelectableItemFactory selectableItemFactory = new SelectableItemFactory();
            ExtendedSelectableList contasCorretesSelectable = new ExtendedSelectableList();

            foreach (ContaCorrenteDTO conta in contasCorrentes)
            {
                contasCorretesSelectable.AddItem(selectableItemFactory.Cria(conta));
            }

            if (selectedIds != null)
                contasCorretesSelectable.ApplySelectedIds(selectedIds);
            return contasCorretesSelectable;
        }

        /// <summary>
        /// Each AnoAgricolaDTO yields exactly one item.
        /// </summary>
        public ExtendedSelectableList Create(IEnumerable<AnoAgricolaDTO> anosAgricolas, List<int> selectedIds)
        {
            SelectableItemFactory selectableItemFactory = new SelectableItemFactory();
            ExtendedSelectableList anosAgricolasSelectable = new ExtendedSelectableList();

            foreach (AnoAgricolaDTO anoAgricola in anosAgricolas)
            {
                anosAgricolasSelectable.AddItem(selectableItemFactory.Cria(anoAgricola));
            }

            if (selectedIds != null)
                anosAgricolasSelectable.ApplySelectedIds(selectedIds);
            return anosAgricolasSelectable;
        }

        /// <summary>
        /// Crops follow the same build-then-select steps as the other Cria-based overloads.
        /// </summary>
        public ExtendedSelectableList Create(IEnumerable<CulturaDTO> culturas, List<int> selectedIds)
        {
            SelectableItemFactory selectableItemFactory = new SelectableItemFactory();
            ExtendedSelectableList culturasSelectable = new ExtendedSelectableList();

            foreach (CulturaDTO cultura in culturas)
            {
                culturasSelectable.AddItem(selectableItemFactory.Cria(cultura));
            }

            if (selectedIds != null)
                culturasSelectable.ApplySelectedIds(selectedIds);
            return culturasSelectable;
        }

        /// <summary>
        /// Moisture determinations are converted through their own Cria overload. Preselection
        /// matches the Ids that overload assigns.
        /// </summary>
        public ExtendedSelectableList Create(IEnumerable<DeterminacaoDeUmidadeDTO> determinacoes, List<int> selectedIds)
        {
            SelectableItemFactory selectableItemFactory = new SelectableItemFactory();
            ExtendedSelectableList culturasSelectable = new ExtendedSelectableList();

            foreach (DeterminacaoDeUmidadeDTO determinacao in determinacoes)
            {
                culturasSelectable.AddItem(selectableItemFactory.Cria(determinacao));
            }

            if (selectedIds != null)
                culturasSelectable.ApplySelectedIds(selectedIds);
            return culturasSelectable;
        }

        /// <summary>
        /// Supplier and customer categories are converted one by one and selected by Id at the end.
        /// </summary>
        public ExtendedSelectableList Create(IEnumerable<CategoriaDeClienteFornecedorDTO> categorias, List<int> selectedIds)
        {
            SelectableItemFactory selectableItemFactory = new SelectableItemFactory();
            ExtendedSelectableList categoriasSelectable = new ExtendedSelectableList();

            foreach (CategoriaDeClienteFornecedorDTO categoria in categorias)
            {
                categoriasSelectable.AddItem(selectableItemFactory.Cria(categoria));
            }

            if (selectedIds != null)
                categoriasSelectable.ApplySelectedIds(selectedIds);
            return categoriasSelectable;
        }

        /// <summary>
        /// TipoDeDocumento elements are passed to Cria directly, and their overload decides Caption
        /// and Id.
        /// </summary>
        public ExtendedSelectableList Create(IEnumerable<TipoDeDocumento> tiposDeDocumentos, List<int> selectedIds)
        {
            SelectableItemFactory selectableItemFactory = new SelectableItemFactory();
            ExtendedSelectableList tiposDeDocumentosSelectable = new ExtendedSelectableList();

            foreach (TipoDeDocumento tipo in tiposDeDocumentos)
            {
                tiposDeDocumentosSelectable.AddItem(selectableItemFactory.Cria(tipo));
            }

            if (selectedIds != null)
                tiposDeDocumentosSelectable.ApplySelectedIds(selectedIds);
            return tiposDeDocumentosSelectable;
        }

        /// <summary>
        /// Fazenda and FazendaProxy have separate overloads, and the one used depends on the
        /// sequence's declared element type.
        /// </summary>
        public ExtendedSelectableList Create(IEnumerable<Fazenda> fazendas, List<int> selectedIds)
        {
            SelectableItemFactory selectableItemFactory = new SelectableItemFactory();
            ExtendedSelectableList fazendasSelectable = new ExtendedSelectableList();

            foreach (Fazenda fazenda in fazendas)
            {
                fazendasSelectable.AddItem(selectableItemFactory.Cria(fazenda));
            }

            if (selectedIds != null)
                fazendasSelectable.ApplySelectedIds(selectedIds);
            return fazendasSelectable;
        }

        /// <summary>
        /// Proxy counterpart of the Fazenda overload above, with the same steps.
        /// </summary>
        public ExtendedSelectableList Create(IEnumerable<FazendaProxy> fazendas, List<int> selectedIds)
        {
            SelectableItemFactory selectableItemFactory = new SelectableItemFactory();
            ExtendedSelectableList fazendasSelectable = new ExtendedSelectableList();

            foreach (FazendaProxy fazenda in fazendas)
            {
                fazendasSelectable.AddItem(selectableItemFactory.Cria(fazenda));
            }

            if (selectedIds != null)
                fazendasSelectable.ApplySelectedIds(selectedIds);
            return fazendasSelectable;
        }

        /// <summary>
        /// Field plots come in as TalhaoProxy elements and go through the matching Cria overload.
        /// </summary>
        public ExtendedSelectableList Create(IEnumerable<TalhaoProxy> talhoes, List<int> selectedIds)
        {
            SelectableItemFactory selectableItemFactory = new SelectableItemFactory();
            ExtendedSelectableList talhoesSelectable = new ExtendedSelectableList();

            foreach (TalhaoProxy talhao in talhoes)
            {
                talhoesSelectable.AddItem(selectableItemFactory.Cria(talhao));
            }

            if (selectedIds != null)
                talhoesSelectable.ApplySelectedIds(selectedIds);
            return talhoesSelectable;
        }

        /// <summary>
        /// GenericoVO elements get the same treatment.
        /// </summary>
        public ExtendedSelectableList Create(IEnumerable<GenericoVO> opcoes, List<int> selectedIds)
        {
            SelectableItemFactory selectableItemFactory = new SelectableItemFactory();
            ExtendedSelectableList opcoesSelectable = new ExtendedSelectableList();

            foreach (GenericoVO opcao in opcoes)
            {
                opcoesSelectable.AddItem(selectableItemFactory.Cria(opcao));
            }

            if (selectedIds != null)
                opcoesSelectable.ApplySelectedIds(selectedIds);
            return opcoesSelectable;
        }

        /// <summary>
        /// Grain classification tables are converted through Cria and preselected by the Ids it
        /// assigns.
        /// </summary>
        public ExtendedSelectableList Create(IEnumerable<TabelaDeClassificacaoDeGraosDTO> tabelas, List<int> selectedIds)
        {
            SelectableItemFactory selectableItemFactory = new SelectableItemFactory();
            ExtendedSelectableList tabelasSelectable = new ExtendedSelectableList();

            foreach (TabelaDeClassificacaoDeGraosDTO tabela in tabelas)
            {
                tabelasSelectable.AddItem(selectableItemFactory.Cria(tabela));
            }

            if (selectedIds != null)
                tabelasSelectable.ApplySelectedIds(selectedIds);
            return tabelasSelectable;
        }

        /// <summary>
        /// BudgetProxy elements are converted one at a time; a null element reaches Cria as null.
        /// </summary>
        public ExtendedSelectableList Create(IEnumerable<BudgetProxy> budgets, List<int> selectedIds)
        {
            SelectableItemFactory selectableItemFactory = new SelectableItemFactory();
            ExtendedSelectableList budgetsSelectable = new ExtendedSelectableList();

            foreach (BudgetProxy budget in budgets)
            {
                budgetsSelectable.AddItem(selectableItemFactory.Cria(budget));
            }

            if (selectedIds != null)
                budgetsSelectable.ApplySelectedIds(selectedIds);
            return budgetsSelectable;
        }

        /// <summary>
        /// Item is nested in DocumentosVinculadosDTO and is written with its full namespace path,
        /// like Evento above.
        /// </summary>
        public ExtendedSelectableList Create(IEnumerable<DataTransfer.DTO.DocumentosVinculadosDTO.Item> documentos, List<int> selectedIds)
        {
            SelectableItemFactory selectableItemFactory = new SelectableItemFactory();
            ExtendedSelectableList documentosSelectable = new ExtendedSelectableList();

            foreach (DataTransfer.DTO.DocumentosVinculadosDTO.Item documento in documentos)
            {
                documentosSelectable.AddItem(selectableItemFactory.Cria(documento));
            }

            if (selectedIds != null)
                documentosSelectable.ApplySelectedIds(selectedIds);
            return documentosSelectable;
        }

        /// <summary>
        /// Livestock locations follow the same build-then-select sequence.
        /// </summary>
        public ExtendedSelectableList Create(IEnumerable<LocalDePecuariaDTO> locaisDaPecuaria, List<int> selectedIds)
        {
            SelectableItemFactory selectableItemFactory = new SelectableItemFactory();
            ExtendedSelectableList locaisDaPecuariaSelectable = new ExtendedSelectableList();

            foreach (LocalDePecuariaDTO local in locaisDaPecuaria)
            {
                locaisDaPecuariaSelectable.AddItem(selectableItemFactory.Cria(local));
            }

            if (selectedIds != null)
                locaisDaPecuariaSelectable.ApplySelectedIds(selectedIds);
            return locaisDaPecuariaSelectable;
        }

        /// <summary>
        /// Builds items inline instead of through Cria. Caption comes from Nome and Id from Id, and
        /// Objeto keeps the source DTO so code holding the item can reach its other fields.
        /// </summary>
        public ExtendedSelectableList Create(IEnumerable<OperadorDTO> operadores, List<int> selectedIds)
        {           
            ExtendedSelectableList operadoresSelectable = new ExtendedSelectableList();

            foreach (OperadorDTO item in operadores)
            {
                SelectableItem selectableItem = new SelectableItem()
                {
                    Caption = item.Nome,
                    Id = item.Id,
                    Objeto = item,
                };

                operadoresSelectable.AddItem(selectableItem);
            }


            if (selectedIds != null)
                operadoresSelectable.ApplySelectedIds(selectedIds);
            return operadoresSelectable;
        }

        /// <summary>
        /// Conta is nested in HierarquiaDeContasDoBudgetDTO, and each account becomes one item
        /// through Cria.
        /// </summary>
        public ExtendedSelectableList Create(IEnumerable<HierarquiaDeContasDoBudgetDTO.Conta> contas, List<int> selectedIds)
        {
            SelectableItemFactory selectableItemFactory = new SelectableItemFactory();
            ExtendedSelectableList contasSelectable = new ExtendedSelectableList();

            foreach (HierarquiaDeContasDoBudgetDTO.Conta conta in contas)
            {
                contasSelectable.AddItem(selectableItemFactory.Cria(conta));
            }

            if (selectedIds != null)
                contasSelectable.ApplySelectedIds(selectedIds);
            return contasSelectable;
        }
        /// <summary>
        /// Scales arrive as BalancaProxy and are converted through their own Cria overload.
        /// </summary>
        public ExtendedSelectableList Create(IEnumerable<BalancaProxy> balancas, List<int> selectedIds)
        {
            SelectableItemFactory selectableItemFactory = new SelectableItemFactory();
            ExtendedSelectableList balancasSelectable = new ExtendedSelectableList();

            foreach (BalancaProxy balanca in balancas)
            {
                balancasSelectable.AddItem(selectableItemFactory.Cria(balanca));
            }

            if (selectedIds != null)
                balancasSelectable.ApplySelectedIds(selectedIds);
            return balancasSelectable;
        }

        /// <summary>
        /// The CategoriaDeImobilizado overload goes through Cria, while the
        /// CategoriaDeImobilizadoDTO overload further down builds items inline from Nome and Id.
        /// </summary>
        public ExtendedSelectableList Create(IEnumerable<CategoriaDeImobilizado> categorias, List<int> selectedIds)
        {
            SelectableItemFactory selectableItemFactory = new SelectableItemFactory();
            ExtendedSelectableList categoriasSelectable = new ExtendedSelectableList();

            foreach (CategoriaDeImobilizado categoria in categorias)
            {
                categoriasSelectable.AddItem(selectableItemFactory.Cria(categoria));
            }

            if (selectedIds != null)
                categoriasSelectable.ApplySelectedIds(selectedIds);
            return categoriasSelectable;
        }

        /// <summary>
        /// Caption appends the fleet code in parentheses only when it has visible characters.
        /// Example: Descricao "Trator" with CodigoDeFrota "T-01" gives "Trator (T-01)", while a
        /// null, empty or whitespace code gives just "Trator".
        /// </summary>
        public ExtendedSelectableList Create(IEnumerable<ItemDeImobilizadoProxy> itens, List<int> selectedIds)
        {
            ExtendedSelectableList itensSelectable = new ExtendedSelectableList();

            foreach (ItemDeImobilizadoProxy item in itens)
            {
                SelectableItem selectableItem = new SelectableItem()
                {
                    Caption = String.IsNullOrWhiteSpace(item.CodigoDeFrota) ? item.Descricao : item.Descricao + " (" + item.CodigoDeFrota + ")",
                    Id = item.Id,
                    Objeto = item,
                };

                itensSelectable.AddItem(selectableItem);
            }


            if (selectedIds != null)
                itensSelectable.ApplySelectedIds(selectedIds);
            return itensSelectable;
        }

        /// <summary>
        /// Caption joins the emission date and the total value, which has grouping and two
        /// decimals. Example: 1234.5 shows as "1,234.50" under a culture with comma grouping and a
        /// dot decimal. The separators, including the one written as "/" in the date, come from the
        /// current culture. Objeto is not set here.
        /// </summary>
        public ExtendedSelectableList Create(IEnumerable<NotaDeDebitoProxy> notasDeDebito, List<int> selectedIds)
        {
            ExtendedSelectableList itensSelectable = new ExtendedSelectableList();

            foreach (NotaDeDebitoProxy item in notasDeDebito)
            {
                SelectableItem selectableItem = new SelectableItem()
                {
                    Caption = string.Format("{0:dd/MM/yyyy} - {1:#,##0.00}", item.DataDeEmissao, item.ValorTotal),
                    Id = item.Id,
                };

                itensSelectable.AddItem(selectableItem);
            }


            if (selectedIds != null)
                itensSelectable.ApplySelectedIds(selectedIds);
            return itensSelectable;
        }

        /// <summary>
        /// Caption is Nome and Id is Id; Objeto stays unset, so only those two fields are available
        /// to the caller.
        /// </summary>
        public ExtendedSelectableList Create(IEnumerable<TipoDeMilhoVO> tipos, List<int> selectedIds)
        {
            ExtendedSelectableList selectableList = new ExtendedSelectableList();

            foreach (TipoDeMilhoVO item in tipos)
            {
                SelectableItem selectableItem = new SelectableItem()
                {
                    Caption = item.Nome,
                    Id = item.Id,
                };

                selectableList.AddItem(selectableItem);
            }


            if (selectedIds != null)
                selectableList.ApplySelectedIds(selectedIds);
            return selectableList;
        }

        /// <summary>
        /// The DTO form of the category is mapped inline, using Nome for Caption.
        /// </summary>
        public ExtendedSelectableList Create(IEnumerable<CategoriaDeImobilizadoDTO> categorias, List<int> selectedIds)
        {
            ExtendedSelectableList selectableList = new ExtendedSelectableList();

            foreach (CategoriaDeImobilizadoDTO item in categorias)
            {
                SelectableItem selectableItem = new SelectableItem()
                {
                    Caption = item.Nome,
                    Id = item.Id,
                };

                selectableList.AddItem(selectableItem);
            }


            if (selectedIds != null)
                selectableList.ApplySelectedIds(selectedIds);
            return selectableList;
        }

        /// <summary>
        /// Maintenance types take Caption from Descricao rather than from a name field.
        /// </summary>
        public ExtendedSelectableList Create(IEnumerable<TipoDeManutencaoDTO> tipos, List<int> selectedIds)
        {
            ExtendedSelectableList selectableList = new ExtendedSelectableList();

            foreach (TipoDeManutencaoDTO item in tipos)
            {
                SelectableItem selectableItem = new SelectableItem()
                {
                    Caption = item.Descricao,
                    Id = item.Id,
                };

                selectableList.AddItem(selectableItem);
            }


            if (selectedIds != null)
                selectableList.ApplySelectedIds(selectedIds);
            return selectableList;
        }

        /// <summary>
        /// Caption joins Usuario and Descricao with " - ". A null part is concatenated as an empty
        /// string, so a missing Descricao still leaves the trailing " - ".
        /// </summary>
        public ExtendedSelectableList Create(IEnumerable<ContaDeEmailDTO> contasDeEmail, List<int> selectedIds)
        {
            ExtendedSelectableList selectableList = new ExtendedSelectableList();

            foreach (ContaDeEmailDTO item in contasDeEmail)
            {
                SelectableItem selectableItem = new SelectableItem()
                {
                    Caption = item.Usuario + " - " + item.Descricao,
                    Id = item.Id,
                };

                selectableList.AddItem(selectableItem);
            }


            if (selectedIds != null)
                selectableList.ApplySelectedIds(selectedIds);
            return selectableList;
        }

        /// <summary>
        /// Id comes from Codigo, not from an Id field, so selectedIds must hold these codes for
        /// preselection to match.
        /// </summary>
        public ExtendedSelectableList Create(IEnumerable<TipoDeDocumentoLCDPRVO> tipos, List<int> selectedIds)
        {
            ExtendedSelectableList selectableList = new ExtendedSelectableList();

            foreach (TipoDeDocumentoLCDPRVO item in tipos)
            {
                SelectableItem selectableItem = new SelectableItem()
                {
                    Caption = item.Nome,
                    Id = item.Codigo,
                    Objeto = item,
                };

                selectableList.AddItem(selectableItem);
            }


            if (selectedIds != null)
                selectableList.ApplySelectedIds(selectedIds);
            return selectableList;
        }

        /// <summary>
        /// Caption is NomeESiglaDoEstado, and Objeto keeps the MunicipioDTO for later use.
        /// </summary>
        public ExtendedSelectableList Create(IEnumerable<MunicipioDTO> municipios, List<int> selectedIds)
        {
            ExtendedSelectableList selectableList = new ExtendedSelectableList();

            foreach (MunicipioDTO item in municipios)
            {
                SelectableItem selectableItem = new SelectableItem()
                {
                    Caption = item.NomeESiglaDoEstado,
                    Id = item.Id,
                    Objeto = item,
                };

                selectableList.AddItem(selectableItem);
            }


            if (selectedIds != null)
                selectableList.ApplySelectedIds(selectedIds);
            return selectableList;
        }

        /// <summary>
        /// Item is nested in ImoveisRuraisDTO. Caption is its Nome, and the source item is kept in
        /// Objeto.
        /// </summary>
        public ExtendedSelectableList Create(IEnumerable<ImoveisRuraisDTO.Item> imoveis, List<int> selectedIds)
        {
            ExtendedSelectableList selectableList = new ExtendedSelectableList();

            foreach (ImoveisRuraisDTO.Item item in imoveis)
            {
                SelectableItem selectableItem = new SelectableItem()
                {
                    Caption = item.Nome,
                    Id = item.Id,
                    Objeto = item,
                };

                selectableList.AddItem(selectableItem);
            }


            if (selectedIds != null)
                selectableList.ApplySelectedIds(selectedIds);
            return selectableList;
        }

        /// <summary>
        /// Caption is the registration Numero, so two registrations with the same number show
        /// identical captions but keep their own Ids.
        /// </summary>
        public ExtendedSelectableList Create(IEnumerable<InscricaoEstadualDTO> inscricoes, List<int> selectedIds)
        {
            ExtendedSelectableList selectableList = new ExtendedSelectableList();

            foreach (InscricaoEstadualDTO item in inscricoes)
            {
                SelectableItem selectableItem = new SelectableItem()
                {
                    Caption = item.Numero,
                    Id = item.Id,
                    Objeto = item,
                };

                selectableList.AddItem(selectableItem);
            }


            if (selectedIds != null)
                selectableList.ApplySelectedIds(selectedIds);
            return selectableList;
        }

        /// <summary>
        /// Id comes from IdDocumento, so two links to the same document share an Id and are
        /// selected together. Weight uses "#,##0.##", which drops trailing zeros: 1500 becomes
        /// "1,500" and 1500.257 becomes "1,500.26". A null TipoDeDocumento throws at ToUpper.
        /// </summary>
        public ExtendedSelectableList Create(IEnumerable<VinculoDePesagemDTO> vinculos, List<int> selectedIds)
        {
            ExtendedSelectableList selectableList = new ExtendedSelectableList();

            foreach (VinculoDePesagemDTO item in vinculos)
            {
                SelectableItem selectableItem = new SelectableItem()
                {
                    Caption = String.Format("{0:dd/MM/yyyy} - {1} {2} - {3:#,##0.##} Kg", item.DataDeReferencia, item.TipoDeDocumento.ToUpper(), item.NumeroDoDocumento, item.PesoVinculado),
                    Id = item.IdDocumento,
                    Objeto = item,
                };

                selectableList.AddItem(selectableItem);
            }


            if (selectedIds != null)
                selectableList.ApplySelectedIds(selectedIds);
            return selectableList;
        }

        /// <summary>
        /// "{0:0000}" pads the Id to at least four digits, so 7 shows as "0007" and 12345 stays
        /// "12345". A null Veterinario throws when Nome is read.
        /// </summary>
        public ExtendedSelectableList Create(IEnumerable<PrescricaoDeMedicamentosParaRacaoDTO> prescricoes, List<int> selectedIds)
        {
            ExtendedSelectableList selectableList = new ExtendedSelectableList();

            foreach (PrescricaoDeMedicamentosParaRacaoDTO item in prescricoes)
            {
                SelectableItem selectableItem = new SelectableItem()
                {
                    Caption = String.Format("{0:0000} - {1:dd/MM/yyyy} - {2}", item.Id, item.DataDeEmissao, item.Veterinario.Nome),
                    Id = item.Id,
                    Objeto = item,
                };

                selectableList.AddItem(selectableItem);
            }


            if (selectedIds != null)
                selectableList.ApplySelectedIds(selectedIds);
            return selectableList;
        }
    }
}
