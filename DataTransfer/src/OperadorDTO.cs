/*
 * Holds an operator record with an optional farm, an optional employee and their display names. It
 * also has a static Copia that overwrites every property of one instance with those of another.
 */
using PropertyChanged;
using System;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class OperadorDTO
    {
        public int Id { get; set; }
        public Byte[] TimeStamp { get; set; }
        public string Nome { get; set; }
        public bool IsAtivo { get; set; }
        public int? IdFazenda { get; set; }
        public int? IdFuncionario { get; set; }
        public string NomeDaFazenda { get; set; }
        public string NomeDoFuncionario { get; set; }
        public string Funcao { get; set; }
        public int? CodigoNuntec { get; set; }
        /// <summary>
        /// Assigns through the setters, so a bound destino can raise its change notifications. The
        /// TimeStamp array is shared by reference and not cloned. A property added to the class is
        /// not copied unless a line is added here.
        /// </summary>
        public static void Copia(OperadorDTO origem, OperadorDTO destino)
        {
            destino.CodigoNuntec = origem.CodigoNuntec;
            destino.Id = origem.Id;
            destino.IdFazenda = origem.IdFazenda;
            destino.IdFuncionario = origem.IdFuncionario;
            destino.IsAtivo = origem.IsAtivo;
            destino.Nome = origem.Nome;
            destino.NomeDaFazenda = origem.NomeDaFazenda;
            destino.Funcao = origem.Funcao;
            destino.NomeDoFuncionario = origem.NomeDoFuncionario;
            destino.TimeStamp = origem.TimeStamp;
        }
    }
}
