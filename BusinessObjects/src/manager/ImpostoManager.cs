/*
 * Lists a company's taxes and makes sure every name in NomeDeImposto.Nomes has a record. Missing
 * ones are created as protected, saved at once and appended to the returned list.
 */
using System.Collections.Generic;
using System.Linq;
using Constants;
using DataAccess.DAO;
using Domain.entity;
using NomeDeImposto = Constants.Constants.NomeDeImposto;

namespace BusinessObjects.manager
{
    public class ImpostoManager
    {
        public List<Imposto> Lista(int idEmpresa)
        {
            var impostos = new ImpostoDAO().Lista(idEmpresa);

            foreach (var nomeDeImposto in NomeDeImposto.Nomes)
            {
                // Matching is by exact Nome, so a stored tax under any other spelling does not
                // count as present.
                var imposto = impostos.Where(i => i.Nome == nomeDeImposto).FirstOrDefault();

                if (imposto != null)
                    continue;

                imposto = new Imposto();
                imposto.IdEmpresa = idEmpresa;
                imposto.Nome = nomeDeImposto;
                imposto.Protegido = true;

                new ImpostoDAO().Salva(imposto);

                impostos.Add(imposto);
            }

            return impostos;
        }
    }
}
