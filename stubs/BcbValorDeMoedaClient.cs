// Stand-in for the central bank's quote service (BCBClient): serves the quotes held in the local file that the "BcbCotacoes" app setting names.
using System;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Linq;

namespace BCBClient
{
    /// <summary>
    /// Gives the latest quote of a currency. The quotes come from a text file, one a line:
    /// currency code;date (yyyy-MM-dd);buy rate;sell rate, e.g. "USD;2026-12-11;5.4321;5.4327".
    /// A currency with no line gets null.
    /// </summary>
    public class ValorDeMoedaClient
    {
        private const string ChaveDoArquivoDeCotacoes = "BcbCotacoes";

        public ValorDeMoedaDTO UltimaCotacaoDolar()
        {
            return ultimaCotacao("USD");
        }

        public ValorDeMoedaDTO UltimaCotacaoEuro()
        {
            return ultimaCotacao("EUR");
        }

        public ValorDeMoedaDTO UltimaCotacaoLibraEsterlina()
        {
            return ultimaCotacao("GBP");
        }

        private ValorDeMoedaDTO ultimaCotacao(string codigoDaMoeda)
        {
            var arquivo = ConfigurationManager.AppSettings[ChaveDoArquivoDeCotacoes];
            if (string.IsNullOrEmpty(arquivo))
                throw new Exception($"Serviço de cotações indisponível: a configuração '{ChaveDoArquivoDeCotacoes}' não foi informada.");

            // A relative path is taken from the program's folder.
            return File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, arquivo))
                .Select(linha => linha.Split(';'))
                .Where(campos => campos.Length == 4 && campos[0].Trim().ToUpper() == codigoDaMoeda)
                .Select(campos => new ValorDeMoedaDTO
                {
                    Data = DateTime.ParseExact(campos[1].Trim(), "yyyy-MM-dd", CultureInfo.InvariantCulture),
                    ValorCompra = decimal.Parse(campos[2].Trim(), CultureInfo.InvariantCulture),
                    ValorVenda = decimal.Parse(campos[3].Trim(), CultureInfo.InvariantCulture)
                })
                .OrderByDescending(cotacao => cotacao.Data)
                .FirstOrDefault();
        }
    }
}
