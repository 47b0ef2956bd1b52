/*
 * Holds a party's identity, address, e-mail, bank branch and account as strings together with an
 * Id, and can produce an independent copy of itself.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class BeneficiarioFinalDTO
    {
        public string Bairro { get; set; }
        public string Cep { get; set; }
        public string CnpjCpf { get; set; }
        public string CodigoAgencia { get; set; }
        public string Complemento { get; set; }
        public string Email { get; set; }
        public int Id { get; set; }
        public string Logradouro { get; set; }
        public string Nome { get; set; }
        public string NomeDoMunicipio { get; set; }
        public string Numero { get; set; }
        public string NumeroConta { get; set; }
        public string SiglaDoEstado { get; set; }

        /// <summary>
        /// Copies all 13 properties one by one into a new instance. Strings are immutable in .NET,
        /// so editing the copy never changes this one. A property added to the class must also be
        /// added here, or the copy leaves it at its default.
        /// </summary>
        public BeneficiarioFinalDTO Clona()
        {
            return new BeneficiarioFinalDTO
            {
                Bairro = Bairro,
                Cep = Cep,
                CnpjCpf = CnpjCpf,
                CodigoAgencia = CodigoAgencia,
                Complemento = Complemento,
                Email = Email,
                Id = Id,
                Logradouro = Logradouro,
                Nome = Nome,
                NomeDoMunicipio = NomeDoMunicipio,
                Numero = Numero,
                NumeroConta = NumeroConta,
                SiglaDoEstado = SiglaDoEstado
            };
        }
    }
}
