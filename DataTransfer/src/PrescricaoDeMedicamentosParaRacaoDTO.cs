/*
 * Describes a medicated feed prescription: the farm, feed and veterinarian as GenericoVO
 * references, issue date, days of validity, feed quantity, attachments, dosages and the prescribed
 * medicines.
 */
using System;
using System.Collections.Generic;
using Constants.VO;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class PrescricaoDeMedicamentosParaRacaoDTO
    {
        /// <summary>
        /// Each prescribed medicine carries its stock item, a sequence, DoseMgPorKgPV and
        /// InclusaoKgPorTon, and the id of its prescription.
        /// </summary>
        [AddINotifyPropertyChangedInterface]
        public class MedicamentoPrescritoDTO
        {
            public decimal DoseMgPorKgPV { get; set; }
            public int Id { get; set; }
            public int IdPrescricao { get; set; }
            public decimal InclusaoKgPorTon { get; set; }
            public ItemDeEstoqueDTO Medicamento { get; set; }
            public int Sequencia { get; set; }
        }

        public List<AnexoDTO> Anexos { get; set; } = new List<AnexoDTO>();
        public DateTime DataDeEmissao { get; set; }
        /// <summary>
        /// An int day count; no expiry date is stored here, only this count next to DataDeEmissao.
        /// </summary>
        public int DiasDeValidade { get; set; }
        public List<DosagemDTO> Dosagens { get; set; } = new List<DosagemDTO>();
        public GenericoVO Granja { get; set; }
        public int Id { get; set; }
        public List<MedicamentoPrescritoDTO> MedicamentosPrescritos { get; set; } = new List<MedicamentoPrescritoDTO>();
        public decimal QuantidadeDeRacao { get; set; }
        public GenericoVO Racao { get; set; }
        public GenericoVO Veterinario { get; set; }
    }
}
