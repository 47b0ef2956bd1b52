/*
 * Keeps a process-wide set of database names, normalized by trimming and upper-casing, with
 * register, remove and membership operations. Each method is marked Synchronized, which for static
 * methods locks on the type, so concurrent calls run one at a time over the shared dictionary. A
 * null or blank name is ignored, and Contem returns false for it.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Domain.singleton
{
    public static class RegistroRecalculoEstoque
    {
        /// <summary>
        /// Only the keys matter; each value just repeats its key.
        /// </summary>
        private static readonly Dictionary<string, string> bancosDeDados = new Dictionary<string,string>();

        [MethodImpl(MethodImplOptions.Synchronized)]
        public static void Registra(string nomeDoBancoDeDados)
        {
            if (nomeDoBancoDeDados == null) return;

            // For example, " base " and "BASE" both become the key "BASE". ToUpper uses the
            // current culture.
            var nomeNormalizado = nomeDoBancoDeDados.Trim().ToUpper();
            if (nomeNormalizado.Length == 0) return;

            // The check makes a duplicate registration a no-op instead of letting Add throw.
            if (!bancosDeDados.ContainsKey(nomeNormalizado))
                bancosDeDados.Add(nomeNormalizado, nomeNormalizado);
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public static void Remove(string nomeDoBancoDeDados)
        {
            if (nomeDoBancoDeDados == null) return;

            var nomeNormalizado = nomeDoBancoDeDados.Trim().ToUpper();
            if (nomeNormalizado.Length == 0) return;

            if (bancosDeDados.ContainsKey(nomeNormalizado))
                bancosDeDados.Remove(nomeNormalizado);
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public static bool Contem(string nomeDoBancoDeDados)
        {
            if (nomeDoBancoDeDados == null) return false;

            var nomeNormalizado = nomeDoBancoDeDados.Trim().ToUpper();
            if (nomeNormalizado.Length == 0) return false;

            return bancosDeDados.ContainsKey(nomeNormalizado);
        }
    }
}
