/*
 * Editable embaladeira record with nullable links to a packing house and an employee, plus their
 * display names. Copia transfers every property from one instance to another.
 */
using System;
using System.Linq;
using Constants.VO;
using Infra.TypeExtension;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class EmbaladeiraDTO
    {
        public int Id { get; set; }

        public byte[] TimeStamp { get; set; }

        public string Nome { get; set; }

        public bool IsAtivo { get; set; }

        public int? IdPackingHouse { get; set; }

        public int? IdFuncionario { get; set; }

        public string NomeDaPackingHouse { get; set; }

        public string NomeDoFuncionario { get; set; }

        /// <summary>
        /// Assigns all eight properties, so Fody fires PropertyChanged on destino for each value
        /// that differs. TimeStamp is assigned by reference, so both objects share one byte array
        /// afterwards. Neither argument is checked for null.
        /// </summary>
        public static void Copia(EmbaladeiraDTO origem, EmbaladeiraDTO destino)
        {
            destino.Id = origem.Id;
            destino.IdPackingHouse = origem.IdPackingHouse;
            destino.IdFuncionario = origem.IdFuncionario;
            destino.IsAtivo = origem.IsAtivo;
            destino.Nome = origem.Nome;
            destino.NomeDaPackingHouse = origem.NomeDaPackingHouse;
            destino.NomeDoFuncionario = origem.NomeDoFuncionario;
            destino.TimeStamp = origem.TimeStamp;
        }
    }
}
