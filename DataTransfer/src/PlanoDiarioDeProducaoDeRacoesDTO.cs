/*
 * Describes one day's production plan: id, timestamp bytes, workflow id, production date and a
 * list of items linking a Granja and an ItemDeEstoque to quantities to produce and produced. The
 * nested types share one pattern: Clona builds an empty instance and Copia fills it from the
 * source, cloning nested objects instead of sharing them.
 */
using System;
using System.Collections.Generic;
using Infra.TypeExtension;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class PlanoDiarioDeProducaoDeRacoesDTO 
    {
        public int Id { get; set; }
        public byte[] TimeStamp { get; set; }

        public int IdWorkflow { get; set; }

        /// <summary>
        /// Like the other dates here, the setter keeps value.ToUtc(), not the raw value assigned.
        /// </summary>
        public DateTime DataDeProducao 
        {
            get { return dataDeProducao; }
            set { dataDeProducao = value.ToUtc(); }
        }

        public List<ItemDTO> Itens { get; set; }


        private DateTime dataDeProducao;

        public class ItemDTO
        {
            public int Id { get; set; }

            public int IdPlano { get; set; }

            public int Sequencia { get; set; }

            public int? IdPedido { get; set; }

            public int? IdItemDePedido { get; set; }

            public GranjaDTO Granja { get; set; }

            public ItemDeEstoqueDTO ItemDeEstoque { get; set; }

            public decimal QuantidadeAProduzir { get; set; }

            public decimal QuantidadeProduzida { get; set; }

            public bool IsSequenciaValidaQuantoASensibilidade { get; set; }

            /// <summary>
            /// Both arguments must be non-null. The fields listed below are overwritten on destino,
            /// and Granja and ItemDeEstoque get fresh clones, so edits to them leave origem
            /// untouched.
            /// </summary>
            public static void Copia(ItemDTO origem, ItemDTO destino)
            {
                // Granja may be null. The null-conditional then leaves destino.Granja null instead
                // of throwing.
                destino.Granja = origem.Granja?.Clona();

                destino.Id = origem.Id;
                destino.IdPlano = origem.IdPlano;
                destino.Sequencia = origem.Sequencia;
                destino.IdPedido = origem.IdPedido;
                destino.IdItemDePedido = origem.IdItemDePedido;
                // Unlike Granja, ItemDeEstoque is cloned without a null check, so
                // origem.ItemDeEstoque must be set or this throws NullReferenceException.
                destino.ItemDeEstoque = origem.ItemDeEstoque.Clona();
                destino.QuantidadeAProduzir = origem.QuantidadeAProduzir;
                destino.QuantidadeProduzida = origem.QuantidadeProduzida;
                destino.Sequencia = origem.Sequencia;
            }

            /// <summary>
            /// Returns a detached copy, because ItemDeEstoqueDTO.Clona and CategoriaDeRacao.Clona
            /// run in turn and duplicate the whole nested chain.
            /// </summary>
            public ItemDTO Clona()
            {
                var item = new ItemDTO();
                Copia(this, item);
                return item;
            }
        }

        public class ItemDeEstoqueDTO
        {
            public int Id { get; set; }

            public string Nome { get; set; }

            public CategoriaDeRacao Categoria { get; set; }

            public static void Copia(ItemDeEstoqueDTO origem, ItemDeEstoqueDTO destino)
            {
                destino.Id = origem.Id;
                destino.Nome = origem.Nome;
                // Categoria must be non-null, as it is cloned without a null check, and this gives
                // the copy its own CategoriaDeRacao.
                destino.Categoria = origem.Categoria.Clona();
            }

            public ItemDeEstoqueDTO Clona()
            {
                var item = new ItemDeEstoqueDTO();
                Copia(this, item);
                return item;
            }

        }

        public class GranjaDTO
        {
            public int Id { get; set; }

            public string Nome { get; set; }

            /// <summary>
            /// Copies only flat values. Nome is shared, which is harmless because strings are
            /// immutable.
            /// </summary>
            public static void Copia(GranjaDTO origem, GranjaDTO destino)
            {
                destino.Id = origem.Id;
                destino.Nome = origem.Nome;
            }

            public GranjaDTO Clona()
            {
                var item = new GranjaDTO();
                Copia(this, item);
                return item;
            }
        }

        
        public class CategoriaDeRacao
        {
            public int Id { get; set; }

            public string Nome { get; set; }
            
            public static void Copia(CategoriaDeRacao origem, CategoriaDeRacao destino)
            {
                destino.Id = origem.Id;
                destino.Nome = origem.Nome;
            }

            public CategoriaDeRacao Clona()
            {
                var categoria = new CategoriaDeRacao();
                Copia(this, categoria);
                return categoria;
            }
        }

    }
}
