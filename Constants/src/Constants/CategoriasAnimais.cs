/*
 * Maps seven cattle category labels to the numeric ids 1 to 7 and back, and lists three of them as
 * cover categories. Nome and Id mirror each other, so an id changed in one switch must be changed
 * in the other.
 */
using System.Collections.Generic;

namespace Constants.Constants
{
    /// <summary>
    /// Categorias/Classificações de animais por sexo e idade
    /// </summary>
    public class CategoriasAnimais
    {
        public const string Bezerro = "Bezerro";
        public const string Bezerra = "Bezerra";
        public const string Novilho = "Novilho";
        public const string Novilha = "Novilha";
        public const string Boi = "Boi";
        public const string Vaca = "Vaca";
        public const string Touro = "Touro";

        public static string Nome(int id)
        {
            switch (id)
            {
                case 1: return Bezerro;
                case 2: return Bezerra;
                case 3: return Novilho;
                case 4: return Novilha;
                case 5: return Boi;
                case 6: return Vaca;
                case 7: return Touro;
                default: return null;
            }
        }

        /// <summary>
        /// Matching is exact and case-sensitive: Id("Vaca") gives 6, but "vaca" or null falls to
        /// the default and gives 0. Nome likewise turns any id outside 1 to 7 into null.
        /// </summary>
        public static int Id(string nome)
        {
            switch (nome)
            {
                case Bezerro: return 1;
                case Bezerra: return 2;
                case Novilho: return 3;
                case Novilha: return 4;
                case Boi: return 5;
                case Vaca: return 6;
                case Touro: return 7;
                default: return 0;
            }
        }

        /// <summary>
        /// Built as a new list on each read.
        /// </summary>
        public static List<string> CategoriasCobertura
        {
            get
            {
                return new List<string>()
                {
                    CategoriasAnimais.Bezerra,
                    CategoriasAnimais.Novilha,
                    CategoriasAnimais.Vaca
                };
            }
        }
        
    }
}
