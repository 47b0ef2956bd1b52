/*
 * Defines the public and protected accounting account access labels; Niveis returns a fresh
 * two-item list.
 */
using System.Collections.Generic;

namespace Constants.Constants
{
    public class NiveisDeAcessoDeContasContabeis
    {
        public const string Publico = "Público";
        public const string Protegido = "Protegido";

        public static List<string> Niveis => new List<string> { Publico, Protegido };
    }
}
