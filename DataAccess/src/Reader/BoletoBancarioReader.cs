/*
 * Reads bank slip rows in three ways: by account receivable, by checking account number and nosso
 * número, or one at a time. Every method sends its entity list through lista, which turns each row
 * into a DTO with converte. lista then adds the final beneficiary from the customer/supplier
 * table, its town and state, and the slip's checking account. lista depends on the entity list and
 * the DTO list staying in the same positions.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// Bank slips of accounts receivable, as they were issued, with their final beneficiary.
    /// </summary>
    public class BoletoBancarioReader : BasicReader
    {
        /// <summary>
        /// The full table as an IQueryable, so each caller's Where and OrderBy are composed into
        /// one SQL query.
        /// </summary>
        private IQueryable<BoletoBancarioEntity> Boletos
        {
            get { return Db.GetTable<BoletoBancarioEntity>(); }
        }

        /// <summary>
        /// Every slip issued for the given accounts receivable, in the order they were issued.
        /// </summary>
        public List<BoletoBancarioDTO> ListaBoletos(IEnumerable<int> idsContasAReceber)
        {
            // Enumerates the input once; the distinct Ids become the IN list of the query. An
            // empty input gives an empty result.
            var ids = idsContasAReceber.Distinct().ToList();
            // Sorted by receivable, then by ascending slip Id within each receivable.
            return lista(Boletos.Where(b => ids.Contains(b.IdContaAReceber)).OrderBy(b => b.IdContaAReceber).ThenBy(b => b.Id).ToList());
        }

        /// <summary>
        /// Only the last slip issued for each of the given accounts receivable.
        /// </summary>
        public List<BoletoBancarioDTO> ListaBoletosAtuais(IEnumerable<int> idsContasAReceber)
        {
            var ids = idsContasAReceber.Distinct().ToList();
            // The current slip is the one with the highest Id. For example, a receivable with
            // slips 10 and 14 gives 14. The Ids are found first, and the rows are read in a second
            // query.
            var idsAtuais = Boletos.Where(b => ids.Contains(b.IdContaAReceber)).GroupBy(b => b.IdContaAReceber).Select(g => g.Max(b => b.Id)).ToList();
            // Each receivable has one slip here, so sorting by receivable alone gives a fixed
            // order.
            return lista(Boletos.Where(b => idsAtuais.Contains(b.Id)).OrderBy(b => b.IdContaAReceber).ToList());
        }

        /// <summary>
        /// The slips of a checking account with the given nossos números (separated by commas,
        /// semicolons or blanks).
        /// </summary>
        public List<BoletoBancarioDTO> ListaBoletos(string numeroDaContaCorrente, string nossosNumeros)
        {
            // A null or blank input gives no numbers, and the function then returns an empty list.
            // For example, "001, 002;002\n003" becomes 001, 002 and 003. Only the listed
            // separators are removed, and each number is matched exactly.
            var numeros = (nossosNumeros ?? string.Empty).Split(new[] { ',', ';', ' ', '\r', '\n', '\t' }, System.StringSplitOptions.RemoveEmptyEntries).Distinct().ToList();
            // The checking account number and the nosso número must both match exactly.
            return lista(Boletos.Where(b => b.NumeroDaContaCorrente == numeroDaContaCorrente && numeros.Contains(b.NossoNumero)).OrderBy(b => b.NossoNumero).ThenBy(b => b.Id).ToList());
        }

        /// <summary>
        /// The last slip with that nosso número issued for the account receivable; null when none.
        /// </summary>
        public BoletoBancarioDTO ConsultaBoleto(string nossoNumero, int idContaAReceber)
        {
            // When the same nosso número was issued more than once for the receivable, the highest
            // Id wins.
            var boleto = Boletos.Where(b => b.NossoNumero == nossoNumero && b.IdContaAReceber == idContaAReceber).OrderByDescending(b => b.Id).FirstOrDefault();
            // The slip is wrapped in a list so it gets the same beneficiary fill as the lists.
            // Single holds because one entity in gives one DTO out.
            return boleto == null ? null : lista(new List<BoletoBancarioEntity> { boleto }).Single();
        }

        /// <summary>
        /// The slips as DTOs, with their final beneficiary (the registration, its town and state,
        /// and the beneficiary's agency and account of the slip's checking account) where they
        /// name one.
        /// </summary>
        private List<BoletoBancarioDTO> lista(List<BoletoBancarioEntity> boletos)
        {
            // Select keeps the entity order, so dtos[i] is the DTO of boletos[i]; the loop below
            // relies on this.
            var dtos = boletos.Select(converte).ToList();
            // When no slip names a beneficiary, the function returns without the two extra
            // queries.
            var idsBeneficiarios = boletos.Where(b => b.IdBeneficiarioFinal != null).Select(b => b.IdBeneficiarioFinal.Value).Distinct().ToList();
            if (!idsBeneficiarios.Any()) return dtos;

            // The town and state are left joins, so a beneficiary without a town still loads, with
            // a null town name and state code.
            var beneficiarios = (from beneficiario in Db.GetTable<ClienteFornecedorEntity>()
                                 where idsBeneficiarios.Contains(beneficiario.Id)
                                 join municipio in Db.GetTable<MunicipioEntity>() on beneficiario.IdMunicipio equals municipio.Id into municipios
                                 from municipio in municipios.DefaultIfEmpty()
                                 join estado in Db.GetTable<UnidadeDaFederacaoEntity>() on municipio.IdEstado equals estado.Id into estados
                                 from estado in estados.DefaultIfEmpty()
                                 select new { beneficiario, NomeDoMunicipio = municipio.Nome, estado.Sigla }).ToList().ToDictionary(b => b.beneficiario.Id);
            // Reads the checking accounts of every slip, keyed by Id, for the beneficiary's agency
            // and account.
            var idsContas = boletos.Select(b => b.IdContaCorrente).Distinct().ToList();
            var contas = Db.GetTable<ContaCorrenteEntity>().Where(c => idsContas.Contains(c.Id))
                .Select(c => new { c.Id, c.CodigoAgenciaBeneficiarioFinal, c.NumeroContaBeneficiarioFinal }).ToList().ToDictionary(c => c.Id);

            // Indexes both lists at once to pair each entity with its DTO.
            for (var i = 0; i < boletos.Count; i++)
            {
                var id = boletos[i].IdBeneficiarioFinal;
                // Slips without a beneficiary, or whose beneficiary row was not found, keep
                // BeneficiarioFinal unset.
                if (id == null || !beneficiarios.ContainsKey(id.Value)) continue;
                var linha = beneficiarios[id.Value];
                // When the checking account is missing, conta is null and the ?. below leaves the
                // agency and account null.
                var conta = contas.ContainsKey(boletos[i].IdContaCorrente) ? contas[boletos[i].IdContaCorrente] : null;
                // CnpjCpf takes the Cnpj and falls back to the Cpf only when Cnpj is null; an
                // empty Cnpj string still wins.
                dtos[i].BeneficiarioFinal = new BeneficiarioFinalDTO
                {
                    Bairro = linha.beneficiario.Bairro,
                    Cep = linha.beneficiario.Cep,
                    CnpjCpf = linha.beneficiario.Cnpj == null ? linha.beneficiario.Cpf : linha.beneficiario.Cnpj,
                    CodigoAgencia = conta?.CodigoAgenciaBeneficiarioFinal,
                    Complemento = linha.beneficiario.Complemento,
                    Email = linha.beneficiario.Email,
                    Id = linha.beneficiario.Id,
                    Logradouro = linha.beneficiario.Logradouro,
                    Nome = linha.beneficiario.Nome,
                    NomeDoMunicipio = linha.NomeDoMunicipio,
                    Numero = linha.beneficiario.Numero,
                    NumeroConta = conta?.NumeroContaBeneficiarioFinal,
                    SiglaDoEstado = linha.Sigla
                };
            }
            return dtos;
        }

        /// <summary>
        /// A field-by-field copy of the entity; BeneficiarioFinal is left for lista to fill.
        /// </summary>
        private static BoletoBancarioDTO converte(BoletoBancarioEntity b)
        {
            return new BoletoBancarioDTO
            {
                Id = b.Id,
                IdContaCorrente = b.IdContaCorrente,
                IdFatura = b.IdFatura,
                IdEmpresa = b.IdEmpresa,
                CodigoDoBanco = b.CodigoDoBanco,
                CodigoDaAgencia = b.CodigoDaAgencia,
                NumeroDaContaCorrente = b.NumeroDaContaCorrente,
                CodigoDoCedente = b.CodigoDoCedente,
                NossoNumero = b.NossoNumero,
                NossoNumeroCompleto = b.NossoNumeroCompleto,
                IdContaAReceber = b.IdContaAReceber,
                NumeroDocumento = b.NumeroDocumento,
                NumeroParcela = b.NumeroParcela,
                Demonstrativo = b.Demonstrativo,
                NomeDoSacado = b.NomeDoSacado,
                CNPJDoSacado = b.CNPJDoSacado,
                CPFDoSacado = b.CPFDoSacado,
                EnderecoDoSacado = b.EnderecoDoSacado,
                BairroDoSacado = b.BairroDoSacado,
                CidadeDoSacado = b.CidadeDoSacado,
                EstadoDoSacado = b.EstadoDoSacado,
                CepDoSacado = b.CepDoSacado,
                DataDoDocumento = b.DataDoDocumento,
                DataDeVencimento = b.DataDeVencimento,
                Valor = b.Valor,
                ValorAbatimento = b.ValorAbatimento,
                ValorDesconto = b.ValorDesconto,
                ValorMulta = b.ValorMulta,
                ValorJuros = b.ValorJuros,
                ValorOutrosAcrescimos = b.ValorOutrosAcrescimos,
                ValorFinal = b.ValorFinal,
                Aceite = b.Aceite,
                TipoDeDocumento = b.TipoDeDocumento,
                InstrucoesCaixa = b.InstrucoesCaixa,
                NomeLogotipo = b.NomeLogotipo,
                SituacaoDeRegistro = b.SituacaoDeRegistro,
                IsProtestar = b.IsProtestar,
                DiasProtesto = b.DiasProtesto,
                CodigoDaCarteiraDeCobranca = b.CodigoDaCarteiraDeCobranca,
                LogradouroDoSacado = b.LogradouroDoSacado,
                NumeroDoEnderecoDoSacado = b.NumeroDoEnderecoDoSacado,
                ComplementoDoEnderecoDoSacado = b.ComplementoDoEnderecoDoSacado,
                NomeDoMunicipioDoSacado = b.NomeDoMunicipioDoSacado,
                SiglaDoEstadoDoSacado = b.SiglaDoEstadoDoSacado,
                EmailDoSacado = b.EmailDoSacado
            };
        }
    }
}
