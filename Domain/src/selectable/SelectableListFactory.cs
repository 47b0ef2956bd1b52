/*
 * Builds a new SelectableList from a sequence of DTOs, domain entities, business objects or plain
 * strings, one overload per element type. The compiler picks the overload from the argument's
 * static element type. Each call makes its own SelectableItemFactory and empty list, converts the
 * elements one by one with the matching factory.Cria overload, and appends the results in
 * enumeration order. Nothing is kept between calls. An empty sequence gives an empty list.
 */
using System.Collections.Generic;
using DataTransfer.DTO;
using Domain.entity;
using Domain.PlanejamentoAgricola;
using Domain.ControleAgricola;

namespace Domain.selectable
{
    public class SelectableListFactory
    {
        /// <summary>
        /// Every overload follows this shape. This method does no filtering or sorting, so the list
        /// order is the source order.
        /// </summary>
        public SelectableList Cria(IEnumerable<EmpresaDTO> empresas)
        {
            // A new item factory is made per call, so separate lists never share a factory
            // instance.
            var factory = new SelectableItemFactory();
            var listaSel = new SelectableList();
            // A lazily evaluated query runs here, once. A null argument makes foreach throw
            // NullReferenceException before anything is added.
            foreach (var empresa in empresas)
            {
                listaSel.Add(factory.Cria(empresa));
            }
            return listaSel;
        }

        public SelectableList Cria(IEnumerable<AnoAgricolaDTO> anos)
        {
            var factory = new SelectableItemFactory();
            var listaSel = new SelectableList();
            foreach (var ano in anos)
            {
                listaSel.Add(factory.Cria(ano));
            }
            return listaSel;
        }

        public SelectableList Cria(IEnumerable<GrupoDeEstoqueDTO> gruposDeEstoque)
        {
            var factory = new SelectableItemFactory();
            var listaSel = new SelectableList();
            foreach (var grupoDeEstoque in gruposDeEstoque)
            {
                listaSel.Add(factory.Cria(grupoDeEstoque));
            }
            return listaSel;
        }

        public SelectableList Cria(IEnumerable<LocalDeArmazenagemDTO> locaisDeArmazenagem)
        {
            var factory = new SelectableItemFactory();
            var listaSel = new SelectableList();
            foreach (var localDeArmazenagem in locaisDeArmazenagem)
            {
                listaSel.Add(factory.Cria(localDeArmazenagem));
            }
            return listaSel;
        }

        /// <summary>
        /// This is the same pattern written without braces: the single Add statement is the loop
        /// body.
        /// </summary>
        public SelectableList Cria(IEnumerable<ContaCorrenteDTO> contasCorrentes)
        {
            SelectableItemFactory factory = new SelectableItemFactory();
            SelectableList listaSel = new SelectableList();
            foreach (var contaCorrente in contasCorrentes)
                listaSel.Add(factory.Cria(contaCorrente));
            return listaSel;
        }

        public SelectableList Cria(IEnumerable<UnidadeDeNegocioDTO> unidades)
        {
            var factory = new SelectableItemFactory();
            var listaSel = new SelectableList();
            foreach (var unidade in unidades)
            {
                listaSel.Add(factory.Cria(unidade));
            }
            return listaSel;
        }

        public SelectableList Cria(IEnumerable<ItemDeEstoqueDTO> itens)
        {
            var factory = new SelectableItemFactory();
            var listaSel = new SelectableList();
            foreach (var item in itens)
            {
                listaSel.Add(factory.Cria(item));
            }
            return listaSel;
        }

        /// <summary>
        /// This overload takes CentroDeCusto entities rather than DTOs. The factory overload for
        /// that type decides how each entity becomes an item.
        /// </summary>
        public SelectableList Cria(IEnumerable<CentroDeCusto> centrosDeCustos)
        {
            var factory = new SelectableItemFactory();
            var listaSel = new SelectableList();
            foreach (var cc in centrosDeCustos)
            {
                listaSel.Add(factory.Cria(cc));
            }
            return listaSel;
        }

        /// <summary>
        /// Business objects are passed straight to the factory's FazendaBO overload, with no
        /// conversion to a DTO.
        /// </summary>
        public SelectableList Cria(IEnumerable<FazendaBO> fazendas)
        {
            var factory = new SelectableItemFactory();
            var listaSel = new SelectableList();
            foreach (var fazenda in fazendas)
            {
                listaSel.Add(factory.Cria(fazenda));
            }
            return listaSel;
        }

        public SelectableList Cria(IEnumerable<CulturaBO> culturas)
        {
            var factory = new SelectableItemFactory();
            var listaSel = new SelectableList();
            foreach (var cultura in culturas)
            {
                listaSel.Add(factory.Cria(cultura));
            }
            return listaSel;
        }

        public SelectableList Cria(IEnumerable<OperacaoAgricolaBO> operacoes)
        {
            var factory = new SelectableItemFactory();
            var listaSel = new SelectableList();
            foreach (var oper in operacoes)
            {
                listaSel.Add(factory.Cria(oper));
            }
            return listaSel;
        }
        
        /// <summary>
        /// A null element is passed on unchanged to factory.Cria(string), and that method decides
        /// what it produces.
        /// </summary>
        public SelectableList Cria(IEnumerable<string> nomes)
        {
            SelectableItemFactory factory = new SelectableItemFactory();
            SelectableList listaSel = new SelectableList();
            foreach (var nome in nomes)
            {
                listaSel.Add(factory.Cria(nome));
            }
            return listaSel;
        }
    }
}
