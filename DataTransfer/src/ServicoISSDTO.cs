/*
 * Represents an ISS service entry and derives display text from its dotted Codigo. CodigoPrincipal
 * and Subcodigo split Codigo at the first dot, CodigoFormatado pads both parts to two digits, and
 * Caption joins that with a description capped at 80 characters. The class attribute makes Fody
 * weave property-change notifications into the setters.
 */
using System;
using System.Linq;
using Infra.TypeExtension;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class ServicoISSDTO
    {
        public int Id { get; set; }
        public string Codigo { get; set; }
        public string Descricao { get; set; }
        public string CodigoCnae { get; set; }
        public string CodigoMunicipal { get; set; }
        public string CodigoNacional { get; set; }

        public string Caption
        {
            get
            {
                //Se descricao for maior que 80 caracteres, exibe apenas os 80 primeiros caracteres + "...
                string descricao = Descricao.Length > 80 ? Descricao.Truncate(80) + "..." : Descricao;
                return CodigoFormatado + " - " + descricao;
            }
        }

        public string CodigoFormatado
        {
            get
            {
                int codigo = CodigoPrincipal;
                int subcodigo = Subcodigo;
                // A zero subcode drops the dot: Codigo "14" gives "14", "7.02" gives "07.02", and
                // an empty Codigo gives "00".
                if (subcodigo == 0)
                    return string.Format("{0:00}", codigo);
                else
                    return string.Format("{0:00}.{1:00}", codigo, subcodigo);
            }
        }
        public int CodigoPrincipal
        {
            get
            {
                if (string.IsNullOrEmpty(Codigo))
                    return 0;
                else if (!Codigo.Contains("."))
                    return Convert.ToInt32(Codigo);
                else
                {
                    int index = Codigo.IndexOf('.');
                    string codigo = Codigo.Substring(0, index);
                    return Convert.ToInt32(codigo);
                }
            }
        }
        public int Subcodigo
        {
            get
            {
                if (string.IsNullOrEmpty(Codigo))
                    return 0;
                else if (!Codigo.Contains("."))
                    return 0;
                else
                {
                    int startIndex = Codigo.IndexOf('.') + 1;
                    // Exactly two characters after the first dot are read, so "7.025" yields
                    // subcode 2, and at least two characters must follow the dot.
                    string subcodigo = Codigo.Substring(startIndex, 2);
                    return Convert.ToInt32(subcodigo);
                }
            }
        }
    }
}
