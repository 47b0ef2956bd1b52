/*
 * Reads and writes one user's agricultural-activities view preferences: a start date, an end date
 * and a flag for showing only dates with activities, each kept as its own per-user key and value.
 * Consulta builds the DTO from the stored values and falls back to defaults for any key that is
 * missing. Salva turns the DTO back into three preference records and stores them in one call.
 * Both methods use the same three key strings, so renaming a key in one method means renaming it
 * in the other.
 */
using System;
using System.Collections.Generic;
using DataAccess.Repository;
using Domain.Administracao;
using DataTransfer.DTO;
using Infra.TypeExtension;

namespace BusinessObjects.manager
{
    public class PreferenciasDeAtividadesAgricolasManager
    {
        public PreferenciasDeAtividadesAgricolasDTO Consulta(int idUsuario)
        {
            // The nested Preferencia is created before any lookup, so it carries the user id even
            // when the user has no stored preferences.
            var preferenciasDTO = new PreferenciasDeAtividadesAgricolasDTO();
            preferenciasDTO.Preferencia = new PreferenciasDeAtividadesAgricolasDTO.PreferenciaDTO();
            preferenciasDTO.Preferencia.IdUsuario = idUsuario;
            // Each key is looked up on its own, and a null result means that preference was never
            // saved.
            var dataInicialDTO =
                new PreferenciaDeUsuarioRepository().ConsultaPreferencia(idUsuario,
                                                                         "ATIVIDADES_AGRICOLAS_DATA_INICIAL");
            var dataFinalDTO =
                new PreferenciaDeUsuarioRepository().ConsultaPreferencia(idUsuario, "ATIVIDADES_AGRICOLAS_DATA_FINAL");
            // Without a saved preference the range defaults to today through ten days later; the
            // end default is based on the resolved start, saved or not.
            preferenciasDTO.Preferencia.DataInicial = dataInicialDTO == null ? DateTime.Today : dataInicialDTO.ValorDaVariavel.ToDateTime().Value;
            // If ToDateTime returns null for a stored value, .Value throws, so a saved value that
            // cannot be read fails instead of taking the default.
            preferenciasDTO.Preferencia.DataFinal = dataFinalDTO == null ? preferenciasDTO.Preferencia.DataInicial.AddDays(10) : dataFinalDTO.ValorDaVariavel.ToDateTime().Value;

            var apenasDatasAcionadasDTO =
                new PreferenciaDeUsuarioRepository().ConsultaPreferencia(idUsuario,
                                                                         "ATIVIDADES_AGRICOLAS_APENAS_DATAS_ACIONADAS");
            // Only a stored "1" turns the filter on; a missing preference or any other value
            // leaves it off.
            preferenciasDTO.Preferencia.SomenteDatasComAtividades = apenasDatasAcionadasDTO != null && apenasDatasAcionadasDTO.ValorDaVariavel == "1";

            return preferenciasDTO;
        }

        /// <summary>
        /// Errors are not thrown: they are returned through isSuccess and errorMessage, and the
        /// input DTO comes back unchanged either way.
        /// </summary>
        public PreferenciasDeAtividadesAgricolasDTO.PreferenciaDTO Salva(PreferenciasDeAtividadesAgricolasDTO.PreferenciaDTO preferenciaDto, out bool isSuccess, out string errorMessage)
        {
            isSuccess = true;
            errorMessage = string.Empty;

            var factory = new PreferenciaDeUsuarioFactory();
            try
            {
                var dataIncialDto = factory.Cria(preferenciaDto.IdUsuario, "ATIVIDADES_AGRICOLAS_DATA_INICIAL",
                                                 preferenciaDto.DataInicial);
                var dataFinalDto = factory.Cria(preferenciaDto.IdUsuario, "ATIVIDADES_AGRICOLAS_DATA_FINAL",
                                                 preferenciaDto.DataFinal);
                // The flag is stored as 1 or 0, which matches the "1" that Consulta checks for.
                var apenasDatasAcionadasDTO = factory.Cria(preferenciaDto.IdUsuario, "ATIVIDADES_AGRICOLAS_APENAS_DATAS_ACIONADAS",
                                                 preferenciaDto.SomenteDatasComAtividades ? 1 : 0);
                var preferencias = new List<PreferenciaDeUsuarioDTO> {dataIncialDto, dataFinalDto, apenasDatasAcionadasDTO};

                // Any exception thrown while building or saving the three records is caught below
                // and reported through the out parameters.
                new PreferenciaDeUsuarioRepository().SalvaPreferencias(preferencias, preferenciaDto.IdUsuario);


            }
            catch (Exception e)
            {
                isSuccess = false;
                errorMessage = e.Message;
            }
            return preferenciaDto;




        }
    }
}
