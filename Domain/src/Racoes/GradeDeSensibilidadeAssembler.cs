/*
 * Builds sensitivity grid DTOs holding one entry for every ordered pair of the given feed
 * categories, each entry flagging whether line cleaning is required between the previous and the
 * following category. One overload starts version 1 with every pair requiring cleaning. The other
 * starts the next version of an existing grid and carries over its per-pair flags, matched by
 * category name. Both mark the new grid active, created now in local time by the given user.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataTransfer.DTO;

namespace Domain.Racoes
{
    public class GradeDeSensibilidadeAssembler
    {
        #region Métodos Públicos

        public GradeDeSensibilidadeDTO Assemble(List<CategoriaDeRacaoBO> categorias, string nomeDoUsuario)
        {
            var grade = new GradeDeSensibilidadeDTO
            {
                IsAtiva = true,
                DataEHoraDeCriacao = DateTime.Now,
                NomeDoUsuarioCriador = nomeDoUsuario,
                NumeroDaVersao = 1,
                Sensibilidades = new List<GradeDeSensibilidadeDTO.SensibilidadeDTO>(),
            };

            // The nested loops also pair each category with itself and run previous-then-next. So
            // 3 categories give 9 entries, the first three having the first category as the
            // previous one, and an empty list gives an empty grid.
            foreach (var anterior in categorias)
            {
                foreach (var seguinte in categorias)
                {
                    var sensibilidade = new GradeDeSensibilidadeDTO.SensibilidadeDTO
                    {
                        CategoriaAnterior = new GradeDeSensibilidadeDTO.CategoriaDTO
                        {
                            Id = anterior.Id,
                            Nome = anterior.Nome,
                        },
                        CategoriaSeguinte = new GradeDeSensibilidadeDTO.CategoriaDTO
                        {
                            Id = seguinte.Id,
                            Nome = seguinte.Nome,
                        },
                        IsExigeLimpezaDeLinha = true,
                    };
                    grade.Sensibilidades.Add(sensibilidade);
                }
            }

            return grade;
        }

        /// <summary>
        /// Reading the original grid's category names goes through each entry's lazy lookup. So the
        /// original needs its repository set, and every category it references must exist, or this
        /// throws.
        /// </summary>
        public GradeDeSensibilidadeDTO Assemble(List<CategoriaDeRacaoBO> categorias, GradeDeSensibilidadeBO gradeOriginal, string nomeDoUsuario)
        {
            // Keys are the pair of category names, so a renamed category finds no earlier flags
            // and its pairs fall back to true. Two earlier entries with the same name pair make
            // ToDictionary throw, and earlier pairs whose categories are no longer listed are
            // dropped.
            var parSensibilidadeEValor = gradeOriginal.Sensibilidades.ToDictionary(s => new Tuple<string, string>(s.CategoriaAnterior.Nome, s.CategoriaSeguinte.Nome));

            var grade = new GradeDeSensibilidadeDTO
            {
                IsAtiva = true,
                DataEHoraDeCriacao = DateTime.Now,
                NomeDoUsuarioCriador = nomeDoUsuario,
                NumeroDaVersao = gradeOriginal.NumeroDaVersao + 1,
                Sensibilidades = new List<GradeDeSensibilidadeDTO.SensibilidadeDTO>(),
            };

            foreach (var anterior in categorias)
            {
                foreach (var seguinte in categorias)
                {
                    // A pair with no match in the earlier grid, such as one with a new category,
                    // defaults to requiring cleaning. This matches the first version,
                    // which defaults to requiring it.
                    var sensibilidadeAtual = parSensibilidadeEValor.ContainsKey(new Tuple<string, string>(anterior.Nome, seguinte.Nome)) ? parSensibilidadeEValor[new Tuple<string, string>(anterior.Nome, seguinte.Nome)] : null;
                    var sensibilidade = new GradeDeSensibilidadeDTO.SensibilidadeDTO
                    {
                        CategoriaAnterior = new GradeDeSensibilidadeDTO.CategoriaDTO
                        {
                            Id = anterior.Id,
                            Nome = anterior.Nome,
                        },
                        CategoriaSeguinte = new GradeDeSensibilidadeDTO.CategoriaDTO
                        {
                            Id = seguinte.Id,
                            Nome = seguinte.Nome,
                        },
                        IsExigeLimpezaDeLinha = sensibilidadeAtual?.IsExigeLimpezaDeLinha ?? true,
                    };
                    grade.Sensibilidades.Add(sensibilidade);
                }
            }

            return grade;
        }

        #endregion
    }
}
