using System;
using System.Collections.Generic;

namespace Infra.Service
{
    /// <summary>
    /// Writes an amount of money in Portuguese words, as on receipts and notices.
    /// </summary>
    public class ConversorParaExtenso
    {
        private static readonly string[] unidades =
        {
            "zero", "um", "dois", "três", "quatro", "cinco", "seis", "sete", "oito", "nove", "dez", "onze", "doze",
            "treze", "quatorze", "quinze", "dezesseis", "dezessete", "dezoito", "dezenove"
        };
        private static readonly string[] dezenas = { "", "", "vinte", "trinta", "quarenta", "cinquenta", "sessenta", "setenta", "oitenta", "noventa" };
        private static readonly string[] centenas = { "", "cento", "duzentos", "trezentos", "quatrocentos", "quinhentos", "seiscentos", "setecentos", "oitocentos", "novecentos" };
        private static readonly string[] singulares = { "", "mil", "milhão", "bilhão", "trilhão" };
        private static readonly string[] plurais = { "", "mil", "milhões", "bilhões", "trilhões" };

        /// <summary>
        /// 1234.5 gives "mil duzentos e trinta e quatro reais e cinquenta centavos", 1 gives
        /// "um real", 0.01 gives "um centavo", 2000000 gives "dois milhões de reais" and 0 gives
        /// "zero reais". Cents are rounded to two places; a negative amount is prefixed with
        /// "menos".
        /// </summary>
        public string Converte(decimal valor)
        {
            if (valor < 0) return "menos " + Converte(-valor);
            valor = Math.Round(valor, 2, MidpointRounding.AwayFromZero);
            var inteiro = (long)Math.Truncate(valor);
            var centavos = (int)((valor - inteiro) * 100);

            if (inteiro == 0 && centavos == 0) return "zero reais";
            var partes = new List<string>();
            if (inteiro > 0)
            {
                // "de reais" follows a round million or more: "dois milhões de reais".
                var reais = inteiro == 1 ? "real" : inteiro >= 1000000 && inteiro % 1000000 == 0 ? "de reais" : "reais";
                partes.Add(Inteiro(inteiro) + " " + reais);
            }
            if (centavos > 0)
                partes.Add(Inteiro(centavos) + (centavos == 1 ? " centavo" : " centavos"));
            return string.Join(" e ", partes);
        }

        private static string Inteiro(long numero)
        {
            var grupos = new List<int>();
            for (long n = numero; n > 0; n /= 1000) grupos.Add((int)(n % 1000));

            var texto = "";
            for (int i = grupos.Count - 1; i >= 0; i--)
            {
                int grupo = grupos[i];
                if (grupo == 0) continue;
                string parte = i == 1 && grupo == 1 ? "mil"
                    : Centena(grupo) + (i == 0 ? "" : " " + (grupo == 1 ? singulares[i] : plurais[i]));
                if (texto.Length == 0)
                    texto = parte;
                else
                {
                    // The last group joins with "e" when it is below 100 or a round hundred:
                    // "mil e quinhentos", "mil e vinte", but "mil duzentos e trinta".
                    bool ultimo = true;
                    for (int j = i - 1; j >= 0; j--) if (grupos[j] != 0) ultimo = false;
                    texto += ultimo && (grupo < 100 || grupo % 100 == 0) ? " e " + parte : " " + parte;
                }
            }
            return texto;
        }

        private static string Centena(int numero)
        {
            if (numero == 100) return "cem";
            var partes = new List<string>();
            if (numero >= 100) partes.Add(centenas[numero / 100]);
            int resto = numero % 100;
            if (resto >= 20)
            {
                partes.Add(dezenas[resto / 10]);
                if (resto % 10 > 0) partes.Add(unidades[resto % 10]);
            }
            else if (resto > 0)
                partes.Add(unidades[resto]);
            return string.Join(" e ", partes);
        }
    }
}
