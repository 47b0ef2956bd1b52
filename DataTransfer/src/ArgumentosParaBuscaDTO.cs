/*
 * Holds a search field and the text to search for, and exposes the text trimmed and upper-cased or
 * as a nullable integer. Valida checks both, collecting every failed rule as a line of one
 * exception message.
 */
using System;
using System.Text;
using Constants.VO;
using Infra.TypeExtension;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [Serializable]
    [AddINotifyPropertyChangedInterface]
    public class ArgumentosParaBuscaDTO
    {
        public CampoDeBuscaVO Campo { get; set; }

        public string Conteudo { get; set; }

        /// <summary>
        /// Trims first and then upper-cases with the current culture, so "  abc " gives "ABC".
        /// </summary>
        public string ConteudoEmMaiusculas
        {
            get { return Conteudo.Trim().ToUpper(); }
        }

        public int? ConteudoAsNullableInt
        {
            get
            {
                // Any exception from the conversion is caught and turned into null, so callers
                // only see whether a value exists.
                try
                {
                    return Conteudo.ToNullableInt();
                }
                catch
                {
                    return null;
                }
            }
        }

        public ArgumentosParaBuscaDTO()
        {
        }

        public ArgumentosParaBuscaDTO(CampoDeBuscaVO campo, string conteudo)
        {
            Campo = campo;
            Conteudo = conteudo;
        }

        public void Valida()
        {
            var mensagem = new StringBuilder();

            if (Campo == null)
                mensagem.AppendLine("Campo não informado!");

            if (string.IsNullOrEmpty(Conteudo) || Conteudo.Trim().Length == 0)
                mensagem.AppendLine("Conteúdo não informado!");

            // This first throw is needed because the checks below read Campo.Tipo and call
            // Conteudo.Trim(), which would fail on a null field or null content.
            if (mensagem.Length > 0)
                throw new Exception(mensagem.ToString());


            // The length is counted after trimming, so "  ab " has length 2 and fails the
            // three-character rule.
            if (Campo.Tipo == "Texto" && !(Conteudo.Trim().Length >= 3))
                mensagem.AppendLine("Informe no mínimo 3 caracteres!");

            if (Campo.Tipo == "Inteiro" && !ConteudoAsNullableInt.HasValue)
                mensagem.AppendLine("O conteúdo deve ser um número inteiro e maior que zero!");

            if (mensagem.Length > 0)
                throw new Exception(mensagem.ToString());

        }
    }
}
