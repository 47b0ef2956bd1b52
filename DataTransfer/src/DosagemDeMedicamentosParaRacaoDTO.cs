/*
 * Carries one medication dosing record for a feed batch between layers, with its prescription and
 * veterinarian, batch, feed item, farm, audit log, observations and list of dosed medications.
 * Most nested types are plain data holders whose properties raise change notifications through the
 * PropertyChanged weaving attribute. ItemDeEstoqueDTO and MedicamentoDosadoDTO add Copia/Clona
 * pairs: Clona builds an empty instance and fills it with Copia, so cloning a dosed medication
 * also clones its stock item.
 */
using System.Collections.Generic;
using PropertyChanged;
using System;
using Infra.TypeExtension;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class DosagemDeMedicamentosParaRacaoDTO
    {
        public int Id { get; set; }
        public byte[] TimeStamp { get; set; }
        public PrescricaoDTO Prescricao { get; set; }
        public BateladaDTO Batelada { get; set; }
        public ItemDeEstoqueDTO Racao;
        public GranjaDTO Granja;
        public LogDTO Log { get; set; }
        /// <summary>
        /// Not initialized here, so the list stays null until a caller assigns one.
        /// </summary>
        public List<MedicamentoDosadoDTO> MedicamentosDosados { get; set; }
        public string Observacoes { get; set; }

        [AddINotifyPropertyChangedInterface]
        public class ItemDeEstoqueDTO
        {
            public int Id { get; set; }
            public string Nome { get; set; }

            /// <summary>
            /// Overwrites both values of destino with those of origem, and both arguments must be
            /// non-null.
            /// </summary>
            public static void Copia(ItemDeEstoqueDTO origem, ItemDeEstoqueDTO destino)
            {
                destino.Id = origem.Id;
                destino.Nome = origem.Nome;
            }

            public ItemDeEstoqueDTO Clona()
            {
                var clone = new ItemDeEstoqueDTO();
                Copia(this, clone);
                return clone;
            }
        }

        [AddINotifyPropertyChangedInterface]
        public class GranjaDTO
        {
            public int Id { get; set; }
            public string Nome { get; set; }
        }

        [AddINotifyPropertyChangedInterface]
        public class VeterinarioDTO
        {
            public int Id { get; set; }
            public string Nome { get; set; }
        }

        [AddINotifyPropertyChangedInterface]
        public class PrescricaoDTO
        {
            public int Id { get; set; }
            public DateTime DataDeEmissao { get; set; }
            public VeterinarioDTO Veterinario { get; set; }
        }

        [AddINotifyPropertyChangedInterface]
        public class BateladaDTO
        {
            public int Id { get; set; }
            public int Numero { get; set; }
            public decimal QuantidadeDeRacao { get; set; }
        }

        [AddINotifyPropertyChangedInterface]
        public class MedicamentoDosadoDTO
        {
            public int Id { get; set; }
            public int IdDosagem { get; set; }
            public ItemDeEstoqueDTO Medicamento { get; set; }
            public decimal DoseMgPorKgPV { get; set; }
            public decimal InclusaoKgPorTon { get; set; }
            public decimal InclusaoKgTotal { get; set; }
            public decimal InclusaoEfetivaKgTotal { get; set; }

            /// <summary>
            /// Copies every scalar, then gives destino its own clone of Medicamento so that edits
            /// to the copy's stock item leave the source untouched. If origem.Medicamento is null,
            /// the Clona call throws.
            /// </summary>
            public static void Copia(MedicamentoDosadoDTO origem, MedicamentoDosadoDTO destino)
            {
                destino.DoseMgPorKgPV = origem.DoseMgPorKgPV;
                destino.Id = origem.Id;
                destino.IdDosagem = origem.IdDosagem;
                destino.InclusaoEfetivaKgTotal = origem.InclusaoEfetivaKgTotal;
                destino.InclusaoKgPorTon = origem.InclusaoKgPorTon;
                destino.InclusaoKgTotal = origem.InclusaoKgTotal;
                destino.Medicamento = origem.Medicamento.Clona();
            }

            public MedicamentoDosadoDTO Clona()
            {
                var clone = new MedicamentoDosadoDTO();
                Copia(this, clone);
                return clone;
            }
        }

        public class LogDTO {
            public int? IdUsuario { get; set; }
            public string NomeDoUsuario { get; set; }
            public DateTime? dataEHora;
            /// <summary>
            /// Every assignment through this setter passes the value through the ToUtc extension
            /// before it is stored, while writing the public dataEHora field directly skips that
            /// step.
            /// </summary>
            public DateTime? DataEHora {
                get => dataEHora;
                set => dataEHora = value.ToUtc();
            }
        }

    }
}
