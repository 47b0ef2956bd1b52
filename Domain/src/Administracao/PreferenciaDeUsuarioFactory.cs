/*
 * Builds a user preference DTO from a user id, a variable name and a value, and all three
 * overloads store the value as text so string, integer and date preferences share one field.
 */
using DataTransfer.DTO;
using System;

namespace Domain.Administracao
{
    public class PreferenciaDeUsuarioFactory
    {
        public PreferenciaDeUsuarioDTO Cria(int idUsuario, string nomeDaVariavel, string valorDaVariavel)
        {
            PreferenciaDeUsuarioDTO pref = new PreferenciaDeUsuarioDTO();
            pref.IdUsuario = idUsuario;
            pref.NomeDaVariavel = nomeDaVariavel;
            pref.ValorDaVariavel = valorDaVariavel;
            return pref;
        } //Final do Metodo Cria

        public PreferenciaDeUsuarioDTO Cria(int idUsuario, string nomeDaVariavel, int valorDaVariavel)
        {
            PreferenciaDeUsuarioDTO pref = new PreferenciaDeUsuarioDTO();
            pref.IdUsuario = idUsuario;
            pref.NomeDaVariavel = nomeDaVariavel;
            // The integer becomes its decimal text, so 42 is stored as "42".
            pref.ValorDaVariavel = Convert.ToString(valorDaVariavel);
            return pref;
        } //Final do Metodo Cria

        public PreferenciaDeUsuarioDTO Cria(int idUsuario, string nomeDaVariavel, DateTime valorDaVariavel)
        {
            PreferenciaDeUsuarioDTO pref = new PreferenciaDeUsuarioDTO();
            pref.IdUsuario = idUsuario;
            pref.NomeDaVariavel = nomeDaVariavel;
            // Only the day, month and four-digit year are kept, and the time of day is dropped.
            // The "/" is written as the current culture's date separator.
            pref.ValorDaVariavel = valorDaVariavel.ToString("dd/MM/yyyy");
            return pref;
        } //Final do Metodo Cria

    }//Final da classe PreferenciaDeUsuarioFactory
}
