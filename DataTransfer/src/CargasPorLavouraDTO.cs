/*
 * Describes loads as a list of flat Carga records, each holding document, company, harvest,
 * vehicle, plot and weight values. Only Data has logic: on assignment, its value is passed through
 * the ToUtc extension.
 */
using Infra.TypeExtension;
using System;
using System.Collections.Generic;

namespace DataTransfer.DTO
{
    public class CargasPorLavouraDTO
    {
        public List<Carga> Cargas { get; set; }
        public class Carga
        {
            private DateTime data;
            public int IdDocumento { get; set; }
            public virtual string TipoDeDocumento { get; set; }
            public virtual int IdEmpresa { get; set; }
            public virtual string NomeDaEmpresa { get; set; }
            public virtual string AnoAgricola { get; set; }
            public virtual string Safra { get; set; }
            public virtual int? NumeroRomaneio { get; set; }
            public virtual string NotaFiscal { get; set; }
            /// <summary>
            /// Reading Data returns the result of ToUtc, not necessarily the value that was
            /// assigned. The getter returns the stored field without further conversion.
            /// </summary>
            public virtual DateTime Data { get => this.data; set => this.data = value.ToUtc(); }
            public virtual string PlacaDoVeiculo { get; set; }
            public virtual string NomeDoMotorista { get; set; }
            public virtual string Fazenda { get; set; }
            public virtual string Talhao { get; set; }
            public virtual string Variedade { get; set; }
            public virtual decimal Area { get; set; }
            public virtual string Destino { get; set; }
            /// <summary>
            /// The weights are nullable, so a missing weight (null) stays distinct from a weight of
            /// zero.
            /// </summary>
            public virtual int? PesoLiquido { get; set; }
            public virtual int? PesoDescontado { get; set; }
            public virtual int? PesoLimpoSeco { get; set; }
        }
    }
}
