/*
 * Holds a client or supplier record as flat strings and flags, and checks it with Valida. Valida
 * runs every rule and appends one message line per failure to a StringBuilder. Only at the end
 * does it throw a single Exception carrying all the lines, so a caller sees every problem at once.
 * With no failure, Valida returns without effect.
 */
using System;
using System.Text;
using Infra.TypeExtension;

namespace DataTransfer.DTO
{
    public class ClienteFornecedorIntegradoDTO
    {
        public int Id { get; set; }
        public string Nome { get; set; }
        public string NomeFantasia { get; set; }
        public bool Juridica { get; set; }
        public string Cnpj { get; set; }
        public string Cpf { get; set; }
        public string Rg { get; set; }
        public string InscricaoEstadual { get; set; }
        public string InscricaoMunicipal { get; set; }
        public string Logradouro { get; set; }
        public string Numero { get; set; }
        public string Complemento { get; set; }
        public string Bairro { get; set; }
        public string Cep { get; set; }
        public string NomeDoMunicipio { get; set; }
        public string SiglaDaUnidadeDaFederacao { get; set; }
        public string Email { get; set; }
        public string Telefone { get; set; }
        public string Telefone1 { get; set; }
        public string Telefone2 { get; set; }
        public string Fax { get; set; }
        public bool Cliente { get; set; }
        public bool Fornecedor { get; set; }
        public bool Ativo { get; set; }

        public void Valida()
        {
            var builder = new StringBuilder();
            // Names are trimmed before these checks, so a name of only blanks counts as missing
            // and surrounding spaces don't count toward the 60-character limit.
            if (Nome == null || Nome.Trim().Length == 0) builder.AppendLine("Razão social não informada");
            if (Nome != null && Nome.Trim().Length > 60) builder.AppendLine("Razão social contém mais que 60 caracteres");
            if (NomeFantasia == null || NomeFantasia.Trim().Length == 0) builder.AppendLine("Nome fantasia não informado");
            if (NomeFantasia != null && NomeFantasia.Trim().Length > 60) builder.AppendLine("Nome fantasia contém mais que 60 caracteres");
            // At least one of Cliente and Fornecedor must be true.
            if (!Cliente && !Fornecedor) builder.AppendLine("Falta informar se é cliente e/ou fornecedor");
            // Juridica picks which document is checked: when it is true only Cnpj is checked and
            // Cpf is ignored, and the reverse when it is false. For example, Juridica false with
            // Cpf "123" fails on length and adds "CPF inválido", whatever Cnpj holds.
            if (Juridica && (Cnpj == null || Cnpj.Trim().Length != 14 || !Cnpj.Trim().IsNumber() || !Infra.Service.ValidadorDeCnpj.Valida(Cnpj))) builder.AppendLine("CNPJ inválido");
            if (!Juridica && (Cpf == null || Cpf.Trim().Length != 11 || !Cpf.Trim().IsNumber() || !Infra.Service.ValidadorDeCpf.Valida(Cpf))) builder.AppendLine("CPF inválido");
            // A null or blank e-mail is accepted, and any other text must pass ValidadorDeEmail.
            if (Email != null && Email.Trim().Length > 0 && !Infra.Service.ValidadorDeEmail.Valida(Email)) builder.AppendLine("E-mail inválido");
            if (Email != null && Email.Length > 255 && !Infra.Service.ValidadorDeEmail.Valida(Email)) builder.AppendLine("E-mail contém mais que 255 caracteres");
            if (InscricaoEstadual != null && InscricaoEstadual.Length > 20) builder.AppendLine("Inscrição estadual contém mais que 20 caracteres");
            if (Logradouro != null && Logradouro.Length > 60) builder.AppendLine("Logradouro contém mais que 60 caracteres");
            if (Complemento != null && Complemento.Length > 40) builder.AppendLine("Complemento contém mais que 40 caracteres");
            // Null means the name was not given and passes; only a name that is present but blank
            // fails.
            if (NomeDoMunicipio != null && NomeDoMunicipio.Trim().Length == 0) builder.AppendLine("Nome do município inválido");
            // When given, the trimmed abbreviation must have exactly two characters.
            if (SiglaDaUnidadeDaFederacao != null && SiglaDaUnidadeDaFederacao.Trim().Length != 2) builder.AppendLine("Sigla da unidade da federação inválida");
            // Not trimmed: when present it may have at most 8 characters and must pass IsNumber,
            // while null passes.
            if (Cep != null && (Cep.Length > 8 || !Cep.IsNumber())) builder.AppendLine("CEP inválido");
            // The remaining fields are optional: null passes, and only the untrimmed length is
            // limited.
            if (Telefone != null && Telefone.Length > 14) builder.AppendLine("Primeiro telefone inválido");
            if (Telefone1 != null && Telefone1.Length > 14) builder.AppendLine("Segundo telefone inválido");
            if (Telefone2 != null && Telefone2.Length > 14) builder.AppendLine("Terceiro telefone inválido");
            if (Fax != null && Fax.Length > 14) builder.AppendLine("Fax inválido");
            if (Rg != null && Rg.Length > 20) builder.AppendLine("RG contém mais que 20 caracteres");
            if (Bairro != null && Bairro.Length > 40) builder.AppendLine("Bairro contém mais que 40 caracteres");
            if (InscricaoMunicipal != null && InscricaoMunicipal.Length > 40) builder.AppendLine("Inscrição municipal contém mais que 20 caracteres");
            if (Numero != null && Numero.Length > 10) builder.AppendLine("Número (no endereço) contém mais que 10 caracteres");
            // Each message ends with a line break, so the exception text lists the failures one
            // per line.
            if (builder.Length > 0) throw new Exception(builder.ToString());
        }
    }
}
