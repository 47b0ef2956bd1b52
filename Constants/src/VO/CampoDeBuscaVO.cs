using System;

namespace Constants.VO
{
    /// <summary>
    /// A field the user can search by, and the type its input is read as ("Inteiro" or "Texto").
    /// </summary>
    [Serializable]
    public class CampoDeBuscaVO
    {
        public string Nome { get; set; }
        public string Tipo { get; set; }

        public CampoDeBuscaVO()
        {
        }

        public CampoDeBuscaVO(string nome, string tipo)
        {
            Nome = nome;
            Tipo = tipo;
        }
    }
}
