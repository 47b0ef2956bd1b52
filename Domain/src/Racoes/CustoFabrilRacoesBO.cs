/*
 * Holds one Valor per IdGranja, Ano and Mes, copied from a CustoDTO by Atualiza.
 */
using DataTransfer.DTO;
using Domain.Estoques;
using System;
using static Infra.TypeExtension.StringExtension;


namespace Domain.Racoes
{
    public class CustoFabrilRacoesBO : BasicBO
    {
        public Int32 IdGranja { get; set; }

        public Int32 Ano { get; set; }

        public Int32 Mes { get; set; }
        public Decimal Valor { get; set; }

        public Int32 AnoEMes
        {
            // Mes is zero-padded to two digits, so Ano 12 and Mes 4 give "1204", which ToInt turns
            // into 1204.
            get => string.Format("{0}{1:00}", Ano, Mes).ToInt();
        }

        public void Atualiza(CustosFabrisRacoesDTO.CustoDTO dto)
        {
            Ano = dto.Ano;

            IdGranja = dto.IdGranja;

            Mes = dto.Mes;

            Valor = dto.Valor;
        }
    }
}
