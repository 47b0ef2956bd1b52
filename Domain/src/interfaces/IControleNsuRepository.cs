/*
 * Declares lookup by unformatted CNPJ/CPF string and save for ControleNsuBO.
 */
using Domain.Compras;

namespace Domain.interfaces
{
    public interface IControleNsuRepository
    {
        ControleNsuBO ConsultaControleNsu(string cnpjCpfSemFormatacao);
        void SalvaControleNsu(ControleNsuBO controleNsu);
    }
}
