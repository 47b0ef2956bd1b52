/*
 * Enforces a cap on active users. A system parameter holds a code, a fixed table maps each code to
 * a user limit, and Valida throws when the active-user count exceeds the mapped limit. Criptografa
 * goes the other way and returns the code stored for a given limit, turning anything above 40 into
 * the 999 entry. The table is built lazily into an instance field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Domain.interfaces;
using DataAccess.Context;
using Domain.Administracao;
using System.Data.SqlClient;
using DataAccess.Reader;

namespace BusinessObjects.service {
    public class LicencaController {
        
        /// <summary>
        /// Created together with the controller, so every parameter read in Valida goes through
        /// this one repository.
        /// </summary>
        readonly IRepositorio repositorio = new Repositorio();

        /// <summary>
        /// Code-to-limit table; it is null until first needed, then filled by
        /// inicializaQuantidades.
        /// </summary>
        Dictionary<string, int> quantidades;

        public void Valida() {
            if (quantidades == null)
                inicializaQuantidades();

            ParametroDeSistemaBO numeroDeUsuarios = repositorio.ParametrosDeSistema.ConsultaParametro("NUMERO_DE_USUARIOS_LICENCIADOS");

            // A missing parameter, a null value or a code absent from the table all give a limit
            // of 0, in which case any active user makes Valida throw.
            int licenca = numeroDeUsuarios == null || numeroDeUsuarios.Valor == null || !quantidades.ContainsKey(numeroDeUsuarios.Valor) ? 0 : quantidades[numeroDeUsuarios.Valor];

            int qtdeUsuariosAtivos = new UsuarioReader().ListaUsuariosAtivos().Count;

            // Equal counts pass: with a mapped limit of 5, five active users are accepted and six
            // throw.
            if (qtdeUsuariosAtivos <= licenca)
                return;

            // The message embeds the mapped limit, so with a limit of 5 its second line ends in "é
            // 5.".
            string msg = string.Format("Operação não permitida!"
                + "\nO número máximo de usuários ativos da licença é {0}.", licenca);

            throw new Exception(msg);
        }

        public string Criptografa(int quantidade) {
            // Every quantity above 40 maps to the single 999 entry, so 41 and 500 both return the
            // same code.
            if (quantidade > 40)
                quantidade = 999;

            // Rebuilt on every call, which also replaces any table that Valida built earlier on
            // this instance.
            inicializaQuantidades();

            // Looks up by value; each value appears once in the table, so exactly one key matches.
            // A negative quantity has no entry, and First then throws InvalidOperationException.
            return quantidades.Where(q => q.Value == quantidade).Select(q => q.Key).First();
        }

        /// <summary>
        /// Replaces the field with a new table of 42 entries: limits 0 through 40 plus 999, each
        /// under its own code.
        /// </summary>
        void inicializaQuantidades() {
            quantidades = new Dictionary<string, int>() {
                {"cfcd208495d565ef66e7dff9f98764da", 0},
                {"c4ca4238a0b923820dcc509a6f75849b", 1},
                {"c81e728d9d4c2f636f067f89cc14862c", 2},
                {"eccbc87e4b5ce2fe28308fd9f2a7baf3", 3},
                {"a87ff679a2f3e71d9181a67b7542122c", 4},
                {"e4da3b7fbbce2345d7772b0674a318d5", 5},
                {"1679091c5a880faf6fb5e6087eb1b2dc", 6},
                {"8f14e45fceea167a5a36dedd4bea2543", 7},
                {"c9f0f895fb98ab9159f51fd0297e236d", 8},
                {"45c48cce2e2d7fbdea1afc51c7c6ad26", 9},
                {"d3d9446802a44259755d38e6d163e820", 10},
                {"6512bd43d9caa6e02c990b0a82652dca", 11},
                {"c20ad4d76fe97759aa27a0c99bff6710", 12},
                {"c51ce410c124a10e0db5e4b97fc2af39", 13},
                {"aab3238922bcc25a6f606eb525ffdc56", 14},
                {"9bf31c7ff062936a96d3c8bd1f8f2ff3", 15},
                {"c74d97b01eae257e44aa9d5bade97baf", 16},
                {"70efdf2ec9b086079795c442636b55fb", 17},
                {"6f4922f45568161a8cdf4ad2299f6d23", 18},
                {"1f0e3dad99908345f7439f8ffabdffc4", 19},
                {"98f13708210194c475687be6106a3b84", 20},
                {"3c59dc048e8850243be8079a5c74d079", 21},
                {"b6d767d2f8ed5d21a44b0e5886680cb9", 22},
                {"37693cfc748049e45d87b8c7d8b9aacd", 23},
                {"1ff1de774005f8da13f42943881c655f", 24},
                {"8e296a067a37563370ded05f5a3bf3ec", 25},
                {"4e732ced3463d06de0ca9a15b6153677", 26},
                {"02e74f10e0327ad868d138f2b4fdd6f0", 27},
                {"33e75ff09dd601bbe69f351039152189", 28},
                {"6ea9ab1baa0efb9e19094440c317e21b", 29},
                {"34173cb38f07f89ddbebc2ac9128303f", 30},
                {"c16a5320fa475530d9583c34fd356ef5", 31},
                {"6364d3f0f495b6ab9dcf8d3b5c6e0b01", 32},
                {"182be0c5cdcd5072bb1864cdee4d3d6e", 33},
                {"e369853df766fa44e1ed0ff613f563bd", 34},
                {"1c383cd30b7c298ab50293adfecb7b18", 35},
                {"19ca14e7ea6328a42e0eb13d585e4c22", 36},
                {"a5bfc9e07964f8dddeb95fc584cd965d", 37},
                {"a5771bce93e200c36f7cd9dfd0e5deaa", 38},
                {"d67d8ab4f4c10bf22aa353e27879133c", 39},
                {"d645920e395fedad7bbbed0eca3fe2e0", 40},
                {"b706835de79a2b4e80506f582af3676a", 999}
            };
        }
    }
}
