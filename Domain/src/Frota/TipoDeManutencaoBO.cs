/*
 * Holds a maintenance type: a description, an active flag and notes. Each setter stores a new
 * value and raises a property-change notification only when the value differs, using ordinal
 * comparison for strings.
 */
using System;
using DataTransfer.DTO;

namespace Domain.Frota
{
    public class TipoDeManutencaoBO : BasicBO
    {
        private string descricao;
        public string Descricao
        {
            get { return descricao; }
            set
            {
                if (String.Equals(descricao, value, StringComparison.Ordinal))
                    return;
                descricao = value;
                OnPropertyChanged(PropertyNames.Descricao);
            }
        }

        private bool isAtivo;
        public bool IsAtivo
        {
            get { return isAtivo; }
            set
            {
                if (isAtivo == value)
                    return;
                isAtivo = value;
                OnPropertyChanged(PropertyNames.IsAtivo);
            }
        }

        private string observacoes;
        public string Observacoes
        {
            get { return observacoes; }
            set
            {
                if (String.Equals(observacoes, value, StringComparison.Ordinal))
                    return;
                observacoes = value;
                OnPropertyChanged(PropertyNames.Observacoes);
            }
        }

        /// <summary>
        /// Copies the three fields and TimeStamp from the DTO. Fields whose value is unchanged
        /// raise no notification, and TimeStamp is set through the inherited member rather than a
        /// setter declared here.
        /// </summary>
        public void Atualiza(TipoDeManutencaoDTO tipoDTO)
        {
            Descricao = tipoDTO.Descricao;
            IsAtivo = tipoDTO.IsAtivo;
            Observacoes = tipoDTO.Observacoes;
            TimeStamp = tipoDTO.TimeStamp;
        }
    }
}
