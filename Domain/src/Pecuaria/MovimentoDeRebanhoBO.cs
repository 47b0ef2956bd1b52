/*
 * Holds one herd movement, a dated entry into or exit from a local, with one Item per animal, and
 * raises NotificaAlteracao from each setter that receives a changed value. The two Atualiza
 * overloads rebuild Itens from a DTO and reuse matching item objects so that they keep their
 * state: the movement overload matches items by Item.Id, and the transfer overload matches them by
 * IdAnimal. TipoDeMovimento is looked up from IdTipoDeMovimento on every read. IsEntrada and the
 * animals rebuilt by Atualiza depend on that lookup. Valida gathers messages from the movement,
 * its items and their animals and throws them together as one exception.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;

using C = Constants;
using D = Domain;
using DTO = DataTransfer.DTO;
using VO = Constants.VO;

namespace Domain.Pecuaria
{
    public class MovimentoDeRebanhoBO : BasicBO
    {
        /// <summary>
        /// Setting a different repository also assigns it to every item already in Itens. Items
        /// added later receive it only through AdicionaItem.
        /// </summary>
        public Domain.interfaces.IRepositorio Repositorio
        {
            get { return repositorio; }
            set
            {
                if (Object.Equals(Repositorio, value)) return;
                repositorio = value;
                foreach (var item in Itens)
                {
                    item.Repositorio = repositorio;
                }
                NotificaAlteracao(PropertyNames.Repositorio);

            }
        }

        /// <summary>
        /// Only the getter is overridden, so assignments such as the one in Atualiza use the setter
        /// inherited from the base class.
        /// </summary>
        public override int Id
        {
            get => base.Id;
        }
        private DateTime data;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Int32 idLocal;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Int32 idTipoDeMovimento;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private String numeroDocumento;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Decimal precoUnitario;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private String unidadeDoPreco;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private String numeroDaGTA;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Int32? idEmpresaGTA;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Int32? idNotaDeFornecedor;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Int32? idNotaDeSaida;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Int32? idPesagemVacinacao;
        public DateTime Data
        {
            get => data;
            set
            {
                // DateTime.Equals compares ticks and ignores Kind, so a value with the same ticks
                // but another kind returns here and is not relabelled.
                if (DateTime.Equals(data, value)) return;
                // SpecifyKind relabels the value without shifting it, so 10:00 local time is
                // stored as 10:00 UTC.
                data = DateTime.SpecifyKind(value, DateTimeKind.Utc);
                NotificaAlteracao(PropertyNames.Data);
            }
        }

        public int IdLocal
        {
            get => idLocal;
            set
            {
                if (idLocal == value) return;
                idLocal = value;
                NotificaAlteracao(PropertyNames.IdLocal);
            }
        }

        public int IdTipoDeMovimento
        {
            get => idTipoDeMovimento;
            set
            {
                if (idTipoDeMovimento == value) return;
                idTipoDeMovimento = value;
                // The type determines TipoDeMovimento and IsEntrada, so listeners of those derived
                // properties are notified as well.
                NotificaAlteracao(PropertyNames.TipoDeMovimento);
                NotificaAlteracao(PropertyNames.IsEntrada);
                NotificaAlteracao(PropertyNames.IdTipoDeMovimento);
            }
        }

        public String NumeroDocumento
        {
            get => numeroDocumento;
            set
            {
                if (String.Equals(numeroDocumento, value, StringComparison.Ordinal)) return;
                numeroDocumento = value;
                NotificaAlteracao(PropertyNames.NumeroDocumento);
            }
        }

        public Decimal PrecoUnitario
        {
            get => precoUnitario;
            set
            {
                if (Decimal.Equals(precoUnitario, value)) return;
                precoUnitario = value;
                NotificaAlteracao(PropertyNames.PrecoUnitario);
            }
        }

        public String UnidadeDoPreco
        {
            get => unidadeDoPreco;
            set
            {
                if (String.Equals(unidadeDoPreco, value, StringComparison.Ordinal)) return;
                unidadeDoPreco = value;
                NotificaAlteracao(PropertyNames.UnidadeDoPreco);
            }
        }

        public String NumeroDaGTA
        {
            get => numeroDaGTA;
            set
            {
                if (String.Equals(numeroDaGTA, value, StringComparison.Ordinal)) return;
                numeroDaGTA = value;
                NotificaAlteracao(PropertyNames.NumeroDaGTA);
            }
        }

        public Int32? IdEmpresaGTA
        {
            get => idEmpresaGTA;
            set
            {
                if (Nullable.Equals(idEmpresaGTA, value)) return;
                idEmpresaGTA = value;
                NotificaAlteracao(PropertyNames.IdEmpresaGTA);
            }
        }

        public Int32? IdNotaDeFornecedor
        {
            get => idNotaDeFornecedor;
            set
            {
                if (Nullable.Equals(idNotaDeFornecedor, value)) return;
                idNotaDeFornecedor = value;
                NotificaAlteracao(PropertyNames.IdNotaDeFornecedor);
            }
        }

        public Int32? IdNotaDeSaida
        {
            get => idNotaDeSaida;
            set
            {
                if (Nullable.Equals(idNotaDeSaida, value)) return;
                idNotaDeSaida = value;
                NotificaAlteracao(PropertyNames.IdNotaDeSaida);
            }
        }

        public Int32? IdPesagemVacinacao
        {
            get => idPesagemVacinacao;
            set
            {
                if (Nullable.Equals(idPesagemVacinacao, value)) return;
                idPesagemVacinacao = value;
                NotificaAlteracao(PropertyNames.IdPesagemVacinacao);
            }
        }

        public bool IsEntrada
        {
            // This is true only when Natureza is exactly "Entrada". If the lookup yields null, the
            // result is false rather than an exception.
            get => (TipoDeMovimento != null) && TipoDeMovimento.Natureza == "Entrada";
        }


        public List<Int32> IdsDosAnimaisMovimentados
        {
            // Returns distinct positive animal ids, skipping items whose IdAnimal is zero or less.
            // For example, items with 5, 5, 0 and 7 give [5, 7]. With no items, a new empty list
            // is returned.
            get => Itens != null && Itens.Any() ? (from m in Itens where m.IdAnimal > 0 select m.IdAnimal).Distinct().ToList() : new List<int>();
        }

        public List<AnimalBO> Animais
        {
            // Includes only items that carry an AnimalBO. After the movement-DTO Atualiza runs for
            // a type that is not an entry, this list is empty.
            get => (from i in Itens where i.Animal != null select i.Animal).ToList();
        }

        /// <summary>
        /// The list is never replaced, and both Atualiza overloads clear it in place, so a
        /// reference held elsewhere sees the rebuilt items.
        /// </summary>
        public List<Item> Itens { get; } = new List<Item>();

        /// <summary>
        /// The type is looked up again on every read and is not cached.
        /// </summary>
        public VO.TipoDeMovimentoDeRebanhoVO TipoDeMovimento { get => VO.TipoDeMovimentoDeRebanhoVO.Tipo(IdTipoDeMovimento); }

        /// <summary>
        /// Copies a movement DTO onto this object. Items are matched to the existing ones by
        /// Item.Id, so objects whose id is still present are reused and keep their state. Unsaved
        /// items, which all have id 0, are never reused.
        /// </summary>
        public void Atualiza(DTO.MovimentoDeRebanhoDTO movimentoDTO)
        {
            Repositorio = repositorio;
            Data = movimentoDTO.Data;
            Id = movimentoDTO.Id;
            IdEmpresaGTA = movimentoDTO.IdEmpresaGTA;
            IdLocal = movimentoDTO.IdLocal;
            // IdTipoDeMovimento must be set before the item loop, because IsEntrada is read for
            // each item and depends on it.
            IdTipoDeMovimento = movimentoDTO.IdTipoDeMovimento;
            NumeroDaGTA = movimentoDTO.NumeroDaGTA;
            NumeroDocumento = movimentoDTO.NumeroDocumento;
            PrecoUnitario = movimentoDTO.PrecoUnitario;
            UnidadeDoPreco = movimentoDTO.UnidadeDoPreco;
            TimeStamp = movimentoDTO.TimeStamp;
            // The dictionary is built before Clear so that matched items can be recovered.
            // ToDictionary throws if two saved items share an Id.
            Dictionary<int, Item> itensDoBanco = Itens.Where(i => i.Id != 0).ToDictionary(i => i.Id);
            Itens.Clear();
            foreach (DTO.MovimentoDeRebanhoDTO.Item itemDTO in movimentoDTO.Itens)
            {
                // Example: existing items 3 and 8 and DTO items 8 and 0 leave Itens holding old
                // item 8, updated, then a new Item. Old item 3 is dropped.
                Item item = itensDoBanco.ContainsKey(itemDTO.Id) ? itensDoBanco[itemDTO.Id] : new Item();
                item.FaixaEtaria = itemDTO.FaixaEtaria;
                item.Id = itemDTO.Id;
                // itemDTO.Animal must be non-null for every item, entry or not, because its Id is
                // read here.
                item.IdAnimal = itemDTO.Animal.Id;
                item.IdMovimento = itemDTO.IdMovimento;
                item.Idade = itemDTO.Idade;
                item.Observacoes = itemDTO.Observacoes;
                item.Peso = itemDTO.Peso;
                item.PesoCarcaca = itemDTO.PesoCarcaca;
                item.RendimentoCarcaca = itemDTO.RendimentoCarcaca;
                item.Valor = itemDTO.Valor;
                item.ValorFrete = itemDTO.ValorFrete;
                item.ValorComissao = itemDTO.ValorComissao;
                // For entries, a fresh AnimalBO is built from the DTO and replaces any animal on a
                // reused item. For any other type, the item's animal becomes null.
                item.Animal = IsEntrada ? new AnimalBO()
                {
                    Repositorio = repositorio,
                    Categoria = itemDTO.Animal.Categoria,
                    Codigo = itemDTO.Animal.Codigo,
                    Id = itemDTO.Animal.Id,
                    IdRaca = itemDTO.Animal.IdRaca,
                    Procedencia = itemDTO.Animal.Procedencia
                } : null;
                // The item is added directly instead of through AdicionaItem, so IdMovimento keeps
                // the value from the DTO and the item's repository is not touched.
                Itens.Add(item);
            }
        }

        /// <summary>
        /// Copies one side of a transfer onto this movement. IdTipoDeMovimento must already be set,
        /// because TipoDeMovimento is dereferenced to pick the local. Id, the type and TimeStamp
        /// are left unchanged.
        /// </summary>
        public void Atualiza(DTO.TransferenciaDeAnimaisDTO transferenciaDTO)
        {
            Data = transferenciaDTO.Data;
            IdEmpresaGTA = transferenciaDTO.IdEmpresaGTA;
            // Example: when Natureza is "Saída", IdLocalDeOrigem is used. Any other Natureza,
            // including "Entrada", takes IdLocalDeDestino.
            IdLocal = TipoDeMovimento.Natureza == "Saída" ? transferenciaDTO.IdLocalDeOrigem : transferenciaDTO.IdLocalDeDestino;
            NumeroDaGTA = transferenciaDTO.NumeroDaGTA;
            NumeroDocumento = transferenciaDTO.NumeroDocumento;
            PrecoUnitario = transferenciaDTO.PrecoUnitario;
            UnidadeDoPreco = transferenciaDTO.UnidadeDoPreco;
            // Items are keyed by IdAnimal, so unsaved items with Id 0 can also be reused. Two
            // existing items for the same animal make ToDictionary throw.
            Dictionary<int, Item> itensDoBanco = Itens.ToDictionary(i => i.IdAnimal);
            Itens.Clear();
            foreach (DTO.TransferenciaDeAnimaisDTO.Item itemDTO in transferenciaDTO.Itens)
            {
                Item item = itensDoBanco.ContainsKey(itemDTO.IdAnimal) ? itensDoBanco[itemDTO.IdAnimal] : new Item();
                item.IdAnimal = itemDTO.IdAnimal;
                item.IdMovimento = itemDTO.IdMovimento;
                item.Idade = itemDTO.Idade;
                item.Peso = itemDTO.Peso;
                item.Valor = itemDTO.Valor;
                // AdicionaItem replaces the IdMovimento just copied from the DTO with this
                // movement's Id and attaches the repository.
                AdicionaItem(item);
            }
        }

        /// <summary>
        /// Every check runs before anything is thrown, so one call reports all problems. Data
        /// counts as future when it is later than DateTime.Today, which is today at 00:00.
        /// </summary>
        public void Valida()
        {
            StringBuilder sb = new StringBuilder();
            if (Data == DateTime.MinValue) sb.AppendLine("Data não informada!");
            if (Data > DateTime.Today) sb.AppendLine("A data está no futuro!");
            if (IdTipoDeMovimento == 0) sb.AppendLine("Tipo de movimento não informado!");
            if (IdLocal == 0) sb.AppendLine("Local não informado!");
            if (Itens == null || !Itens.Any()) sb.AppendLine("Não constam os animais movimentados!");
            else
            {
                foreach (var item in Itens)
                {
                    // A message is appended only if the text gathered so far does not already
                    // contain it. For example, ten items with zero Peso yield a single "Peso não
                    // informado!" line.
                    try { item.Valida(); }
                    catch (Exception ae) { if (!sb.ToString().Contains(ae.Message)) sb.AppendLine(ae.Message); }
                }
            }

            // Animal checks run even when earlier checks failed. Only items that carry an AnimalBO
            // take part.
            foreach (var animal in Animais)
            {
                try { animal.Valida(); }
                catch (Exception ae) { if (!sb.ToString().Contains(ae.Message)) sb.AppendLine(ae.Message); }
            }
            // All collected messages travel in one Exception, one per line.
            if (sb.Length > 0) throw new Exception(sb.ToString());
        }
        public void AdicionaItem(Item item)
        {
            // The current Id is copied when the item is added. Items added while Id is still 0 get
            // IdMovimento 0.
            item.IdMovimento = Id;
            item.Repositorio = repositorio;
            Itens.Add(item);
        }
        public void AdicionaItens(IEnumerable<Item> itens)
        {
            foreach (var item in itens)
            {
                AdicionaItem(item);
            }
        }
        /// <summary>
        /// Saved and unsaved items both count. Passing 0 matches items that have no animal id.
        /// </summary>
        public bool Contem(int idAnimal) => Itens.Any(i => i.IdAnimal == idAnimal);
        private void propagaId()
        {
            if (Itens == null) return;
            foreach (var item in Itens)
            {
                item.Id = Id;
            }
        }

        /// <summary>
        /// One animal within the movement, with its age, weights and money values. Its Valida
        /// checks only Peso.
        /// </summary>
        public class Item : BasicBO
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private Int32 idMovimento;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private Int32 idAnimal;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private Int32 idade;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private String faixaEtaria;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private Decimal peso;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private Decimal? pesoCarcaca;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private Decimal? rendimentoCarcaca;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private Decimal valor;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private Decimal? valorFrete;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private Decimal? valorComissao;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private String observacoes;
            /// <summary>
            /// The movement-DTO Atualiza sets this only for entry movements.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private AnimalBO animal;

            public int IdMovimento
            {
                get => idMovimento;
                set
                {
                    if (idMovimento == value) return;
                    idMovimento = value;
                    NotificaAlteracao(PropertyNames.IdMovimento);
                }
            }

            public int IdAnimal
            {
                get => idAnimal;
                set
                {
                    if (idAnimal == value) return;
                    idAnimal = value;
                    NotificaAlteracao(PropertyNames.IdAnimal);
                }
            }

            public int Idade
            {
                get => idade;
                set
                {
                    if (idade == value) return;
                    idade = value;
                    NotificaAlteracao(PropertyNames.Idade);
                }
            }

            public String FaixaEtaria
            {
                get => faixaEtaria;
                set
                {
                    if (String.Equals(faixaEtaria, value, StringComparison.Ordinal)) return;
                    faixaEtaria = value;
                    NotificaAlteracao(PropertyNames.FaixaEtaria);
                }
            }

            public Decimal Peso
            {
                get => peso;
                set
                {
                    if (Decimal.Equals(peso, value)) return;
                    peso = value;
                    NotificaAlteracao(PropertyNames.Peso);
                }
            }

            public Decimal? PesoCarcaca
            {
                get => pesoCarcaca;
                set
                {
                    if (Nullable.Equals(pesoCarcaca, value)) return;
                    pesoCarcaca = value;
                    NotificaAlteracao(PropertyNames.PesoCarcaca);
                }
            }

            public Decimal? RendimentoCarcaca
            {
                get => rendimentoCarcaca;
                set
                {
                    if (Nullable.Equals(rendimentoCarcaca, value)) return;
                    rendimentoCarcaca = value;
                    NotificaAlteracao(PropertyNames.RendimentoCarcaca);
                }
            }

            public Decimal Valor
            {
                get => valor;
                set
                {
                    if (Decimal.Equals(valor, value)) return;
                    valor = value;
                    NotificaAlteracao(PropertyNames.Valor);
                }
            }

            public Decimal? ValorFrete
            {
                get => valorFrete;
                set
                {
                    if (Nullable.Equals(valorFrete, value)) return;
                    valorFrete = value;
                    NotificaAlteracao(PropertyNames.ValorFrete);
                }
            }

            public Decimal? ValorComissao
            {
                get => valorComissao;
                set
                {
                    if (Nullable.Equals(valorComissao, value)) return;
                    valorComissao = value;
                    NotificaAlteracao(PropertyNames.ValorComissao);
                }
            }

            public String Observacoes
            {
                get => observacoes;
                set
                {
                    if (String.Equals(observacoes, value, StringComparison.Ordinal)) return;
                    observacoes = value;
                    NotificaAlteracao(PropertyNames.Observacoes);
                }
            }

            public AnimalBO Animal
            {
                get => animal;
                set
                {
                    if (Object.Equals(animal, value)) return;
                    animal = value;
                    NotificaAlteracao(PropertyNames.Animal);
                }
            }

            /// <summary>
            /// Peso must be positive. Zero or a negative weight throws, and the movement's Valida
            /// merges that message into its own list.
            /// </summary>
            public void Valida()
            {
                StringBuilder sb = new StringBuilder();
                if (Peso <= Decimal.Zero) sb.AppendLine("Peso não informado!");
                if (sb.Length > 0) throw new Exception(sb.ToString());
            }
        }
    }
}
