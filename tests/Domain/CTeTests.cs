/*
 * One unit test of CTeBO.Atualiza. A CT-e sent as JSON is deserialized into CTeDTO with
 * Newtonsoft.Json and applied to a BO. The test checks that scalar fields, nested lists and
 * referenced parties and municipalities arrive as ids. It also checks that each transport unit
 * gets the id of the NFe it belongs to.
 */
using System.Collections.Generic;
using System.Linq;
using DataTransfer.DTO;
using Domain.Vendas;
using Newtonsoft.Json;
using Xunit;

namespace Tests.Domain
{
    public class CTeTests
    {
        [Fact]
        public void SavingACTeSentAsJsonCopiesItsDocumentsAndLinksEachUnitToItsNFe()
        {
            var json = @"{ ""IdEmpresa"": 1, ""TipoDeTomador"": 0,
                ""Identificacao"": { ""NumeroDoCTe"": ""15"", ""SerieDoCTe"": ""1"", ""InfoSubstituicao"": null },
                ""Icms"": { ""Cst"": ""00"", ""ValorBcIcms"": 1000, ""AliquotaIcms"": 12, ""ValorIcms"": 120 },
                ""Remetente"": { ""Id"": 7 }, ""Destinatario"": { ""Id"": 8 }, ""Tomador"": { ""Id"": 7 },
                ""MunicipioInicio"": { ""Id"": 3 }, ""MunicipioFim"": { ""Id"": 4 },
                ""ValoresDaPrestacaoDeServico"": { ""ValorAReceber"": 1000, ""ValorTotalPrestacaoServico"": 1000, ""Componentes"": [ { ""Nome"": ""FRETE PESO"", ""Valor"": 1000 } ] },
                ""Carga"": { ""ProdutoPredominante"": ""SOJA"", ""ValorTotal"": 50000, ""Quantidades"": [ { ""TipoDaMedida"": ""PESO BRUTO"", ""Quantidade"": 30000 } ] },
                ""Documentos"": { ""NFs"": [], ""NFes"": [ { ""Id"": 21, ""ChaveDeAcesso"": ""5126"", ""UnidadesDeTransporte"": [ { ""Identificacao"": ""ABC1234"", ""Tipo"": 1 } ] } ] },
                ""Cobranca"": { ""Fatura"": { ""ValorOriginal"": 1000, ""ValorLiquido"": 1000 }, ""Duplicatas"": [ { ""NumeroDaParcela"": ""1/1"", ""Valor"": 1000 } ] } }";
            // The BO starts with empty cargo, documents and billing objects and an empty
            // duplicates list.
            var cte = new CTeBO { Carga = new CTeBO.CargaBO(), Documentos = new CTeBO.DocumentosBO(), Cobranca = new CTeBO.CobrancaBO { Duplicatas = new List<CTeBO.DuplicataBO>(), Fatura = new CTeBO.FaturaBO() } };

            cte.Atualiza(JsonConvert.DeserializeObject<CTeDTO>(json));

            Assert.Equal("15", cte.Identificacao.NumeroDoCTe);
            // The sender object's Id 7 is stored as the plain IdRemetente.
            Assert.Equal(7, cte.IdRemetente);
            Assert.Equal(4, cte.IdMunicipioFim);
            Assert.Equal(120m, cte.ValorIcms);
            Assert.Equal(30000m, cte.Carga.Quantidades.Single().Quantidade);
            // The transport unit has no id of its own in the JSON. The 21 comes from the NFe that
            // contains it.
            Assert.Equal(21, cte.Documentos.NFes.Single().UnidadesDeTransporte.Single().IdNFeDeCTe);
            Assert.Equal(1000m, cte.Cobranca.Duplicatas.Single().Valor);
        }
    }
}
