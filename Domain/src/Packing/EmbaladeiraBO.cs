/*
 * Business object for an embaladeira record, holding its name, optional packing house and employee
 * ids and an active flag. Atualiza overwrites all of them and the inherited TimeStamp from a DTO.
 */
#pragma warning disable 1591

namespace Domain.Packing
{
    using DataTransfer.DTO;
    using System;
    using System.Xml.Serialization;

    public class EmbaladeiraBO : BasicBO
    {
        public string Nome { get; set; }
        public Nullable<int> IdPackingHouse { get; set; }
        public Nullable<int> IdFuncionario { get; set; }
        public bool IsAtivo { get; set; }

        /// <summary>
        /// Copies nullable ids as they are, so a null id in the DTO clears the link.
        /// </summary>
        public void Atualiza(EmbaladeiraDTO embaladeiraDTO)
        {
            IsAtivo = embaladeiraDTO.IsAtivo;
            IdPackingHouse = embaladeiraDTO.IdPackingHouse;
            IdFuncionario = embaladeiraDTO.IdFuncionario;
            Nome = embaladeiraDTO.Nome;
            TimeStamp = embaladeiraDTO.TimeStamp;
        }
    }
}

#pragma warning restore 1591
