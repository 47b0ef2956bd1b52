/*
 * Records one stock entry or exit and fetches its item, storage location and livestock location
 * from the repository on first read, caching each until its id changes. Changing IdItem, IdLocal
 * or IdLocalDePecuaria clears the matching cache and raises a change notice, so the next read
 * loads the new object. Atualiza fills the movement from a manual adjustment. OrigemChanged,
 * hooked to the source document's change events, copies the source's Id into IdOrigem when the
 * source reports a new Id.
 */
using System;
using System.ComponentModel;
using Constants.Constants;
using DataTransfer.DTO;
using Domain.Pecuaria;

namespace Domain.Estoques
{
    /// <summary>
    /// One stock movement: an entry ("ENTRADA") or an exit ("SAIDA") of a quantity and value of an
    /// item at a storage location, tied to the document that caused it (Origem, IdOrigem).
    /// </summary>
    public class MovimentoDeEstoqueBO : BasicBO
    {
        /// <summary>
        /// Backing fields for ids whose setters raise change notices; three of them also clear a
        /// cached object below.
        /// </summary>
        private int idItem;
        private int idLocal;
        private int idOrigem;
        private int? idLocalDePecuaria;
        private ItemDeEstoqueBO itemDeEstoque;
        private LocalDeArmazenagemBO localDeArmazenagem;
        private LocalDePecuariaBO localDePecuaria;

        public DateTime DataReferencia { get; set; }
        public DateTime DataEHora { get; set; }
        public string Historico { get; set; }
        public string NumeroDocumento { get; set; }
        public string Origem { get; set; }
        public int IdOrigem { get { return idOrigem; } set { idOrigem = value; notify(nameof(IdOrigem)); } }
        public string Natureza { get; set; }
        public int IdItem { get { return idItem; } set { idItem = value; itemDeEstoque = null; notify(nameof(IdItem)); } }
        public int IdLocal { get { return idLocal; } set { idLocal = value; localDeArmazenagem = null; notify(nameof(IdLocal)); } }
        public int? IdLote { get; set; }
        public int? IdPesagem { get; set; }
        public int? IdLocalDePecuaria { get { return idLocalDePecuaria; } set { idLocalDePecuaria = value; localDePecuaria = null; notify(nameof(IdLocalDePecuaria)); } }
        public int IdUnidadeDeMedida { get; set; }
        public int IdUnidadeDeVolume { get; set; }
        public int IdUsuario { get; set; }
        public decimal Quantidade { get; set; }
        public decimal NumeroDeVolumes { get; set; }
        public decimal Multiplo { get; set; }
        public decimal Valor { get; set; }
        public decimal CustoMedio { get; set; }

        public bool IsEntrada => Natureza == "ENTRADA";
        public bool IsSaida => Natureza == "SAIDA";

        public ItemDeEstoqueBO ItemDeEstoque
        {
            get
            {
                // Loads only when nothing is cached and a repository is attached, and passes the
                // repository to the loaded item if it has none. A missing item stays null and is
                // looked up again on the next read.
                if (itemDeEstoque == null && repositorio != null)
                {
                    itemDeEstoque = repositorio.ItensDeEstoque.Consulta(IdItem);
                    if (itemDeEstoque != null)
                        itemDeEstoque.Repositorio = itemDeEstoque.Repositorio ?? repositorio;
                }
                return itemDeEstoque;
            }
        }

        public LocalDeArmazenagemBO LocalDeArmazenagem
        {
            get
            {
                if (localDeArmazenagem == null && repositorio != null)
                {
                    localDeArmazenagem = repositorio.LocaisDeArmazenagem.ConsultaLocal(IdLocal);
                    if (localDeArmazenagem != null)
                        localDeArmazenagem.Repositorio = localDeArmazenagem.Repositorio ?? repositorio;
                }
                return localDeArmazenagem;
            }
        }

        /// <summary> Setting the livestock location also sets its id. </summary>
        public LocalDePecuariaBO LocalDePecuaria
        {
            get
            {
                // With no id there is nothing to load, so the getter returns null.
                if (localDePecuaria == null && repositorio != null && IdLocalDePecuaria.HasValue)
                {
                    localDePecuaria = repositorio.LocaisDePecuaria.Consulta(IdLocalDePecuaria.Value);
                    if (localDePecuaria != null)
                        localDePecuaria.Repositorio = localDePecuaria.Repositorio ?? repositorio;
                }
                return localDePecuaria;
            }
            set
            {
                // Order matters here: the id setter clears the cache, so the object must be stored
                // after it. A null value clears both.
                IdLocalDePecuaria = value?.Id;
                localDePecuaria = value;
            }
        }

        /// <summary>
        /// A manual stock adjustment: the movement takes the DTO's fields, the session user and the
        /// current time; one volume is one unit, and the average cost is value over quantity.
        /// </summary>
        public void Atualiza(AjusteDeEstoqueDTO dto)
        {
            DataReferencia = dto.DataReferencia;
            DataEHora = DateTime.Now;
            Historico = dto.Historico;
            NumeroDocumento = dto.NumeroDocumento;
            Origem = OrigensDeMovimentosDeEstoque.Ajuste;
            Natureza = dto.Natureza;
            IdItem = dto.IdItem;
            IdLocal = dto.IdLocal;
            IdLote = dto.IdLote;
            IdUnidadeDeMedida = dto.IdUnidadeDeMedida;
            // A manual adjustment counts in the unit of measure itself, so the number of volumes
            // equals the quantity, with a multiple of 1.
            IdUnidadeDeVolume = dto.IdUnidadeDeMedida;
            // The previous user is kept when no session user is known.
            IdUsuario = UsuarioDaSessao?.Id ?? IdUsuario;
            Quantidade = dto.Quantidade;
            NumeroDeVolumes = dto.Quantidade;
            Multiplo = 1;
            Valor = dto.Valor;
            // Value over quantity, rounded to four places: 100 over 3 gives 33.3333. A zero
            // quantity gives zero instead of dividing.
            CustoMedio = Quantidade == decimal.Zero ? decimal.Zero : decimal.Round(Valor / Quantidade, 4);
        }

        /// <summary> Copies the Id of the origin into IdOrigem when the origin gets its Id (after insert). </summary>
        public void OrigemChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                // Reads the sender's Id by reflection, so any source type works. Any failure, such
                // as a missing or non-int Id, leaves IdOrigem as it was.
                if (e.PropertyName == "Id")
                    IdOrigem = (int)sender.GetType().GetProperty(e.PropertyName).GetValue(sender, null);
            }
            catch
            {
                // ignored
            }
        }
    }
}
