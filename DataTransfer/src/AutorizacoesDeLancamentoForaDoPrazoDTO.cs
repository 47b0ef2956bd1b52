/*
 * Lists authorizations as flat rows. Each Autorizacao spreads a reference period and a validity
 * period into four separate dates, and carries user names beside the ids so they can be shown
 * directly. The Autorizacoes list is not initialized, so it stays null until it is assigned.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class AutorizacoesDeLancamentoForaDoPrazoDTO
    {
        public List<Autorizacao> Autorizacoes { get; set; }

        [AddINotifyPropertyChangedInterface]
        public class Autorizacao
        {
            public int Id { get; set; }
            public Guid Uid { get; set; }
            public int IdUsuario { get; set; }
            public string NomeDoUsuario { get; set; }
            public DateTime DataDeReferenciaInicial { get; set; }
            public DateTime DataDeReferenciaFinal { get; set; }
            public DateTime DataDeVigenciaInicial { get; set; }
            public DateTime DataDeVigenciaFinal { get; set; }
            public DateTime DataEHoraDaCriacao { get; set; }
            public string NomeDoUsuarioCriador { get; set; }
            /// <summary>
            /// This is nullable, unlike the creation time, and is paired with
            /// NomeDoUsuarioCancelador, a plain string that may also be null.
            /// </summary>
            public DateTime? DataEHoraDoCancelamento { get; set; }
            public string NomeDoUsuarioCancelador { get; set; }
            public string Motivo { get; set; }
        }
    }
}
