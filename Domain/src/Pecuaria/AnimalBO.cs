/*
 * Holds one animal's codes, category, origin and breed id behind setters that skip unchanged
 * values and otherwise call ModificarPror with the affected property names. Breed and movement
 * data come through the inherited repositorio: the breed is loaded once and cached until IdRaca
 * changes, while the movement summary is rebuilt on every read. Atualiza copies a DTO in, Equals
 * compares against one, and Valida, ExcluiMovimento and ReatribuiCodigoSeNecessario enforce
 * required fields, deletion order and one-time code reassignment.
 */
using DataTransfer.DTO;
using System;
using System.Linq;
using System.Text;

namespace Domain.Pecuaria
{
    public class AnimalBO : BasicBO
    {
        #region Fields

        int idRaca;
        /// <summary>
        /// Cache for Raca; null means not loaded yet, and the IdRaca setter clears it so the next
        /// read queries the new id.
        /// </summary>
        RacaAnimalBO raca;
        string codigo;
        string codigo2;
        string codigo3;
        string categoria;
        string procedencia;
        /// <summary>
        /// Previous code recorded by ReatribuiCodigoSeNecessario, which uses it to refuse a second
        /// reassignment from the same old code.
        /// </summary>
        string codigoAntigo;

        #endregion

        #region Properties

        public string Codigo
        {
            get
            {
                return codigo;
            }
            set
            {
                if (string.Equals(codigo, value))
                    return;

                codigo = value;
                // Movimentos is named too because its summary copies Codigo; Categoria and
                // Procedencia do the same below.
                ModificarPror(nameof(Movimentos));
                ModificarPror(nameof(Codigo));
            }
        }

        public string Codigo2
        {
            get
            {
                return codigo2;
            }
            set
            {
                if (string.Equals(codigo2, value))
                    return;

                codigo2 = value;
                ModificarPror(nameof(Codigo2));
            }
        }

        public string Codigo3
        {
            get
            {
                return codigo3;
            }
            set
            {
                if (string.Equals(codigo3, value))
                    return;

                codigo3 = value;
                ModificarPror(nameof(Codigo3));
            }
        }

        public string Categoria
        {
            get
            {
                return categoria;
            }
            set
            {
                if (string.Equals(categoria, value))
                    return;

                categoria = value;
                ModificarPror(nameof(Movimentos));
                ModificarPror(nameof(Categoria));
            }
        }

        public int IdRaca
        {
            get
            {
                return idRaca;
            }
            set
            {
                if (idRaca == value)
                    return;

                idRaca = value;
                // Raca and Movimentos both derive from the id; clearing raca makes the next Raca
                // read fetch the new breed.
                ModificarPror(nameof(Raca));
                ModificarPror(nameof(Movimentos));
                ModificarPror(nameof(IdRaca));
                raca = null;
            }
        }

        public string Procedencia
        {
            get
            {
                return procedencia;
            }
            set
            {
                if (string.Equals(procedencia, value))
                    return;

                procedencia = value;
                ModificarPror(nameof(Movimentos));
                ModificarPror(nameof(Procedencia));
            }
        }

        public string CodigoAntigo
        {
            get
            {
                return codigoAntigo;
            }
            set
            {
                if (string.Equals(codigoAntigo, value))
                    return;

                codigoAntigo = value;
                ModificarPror(nameof(CodigoAntigo));
            }
        }

        public RacaAnimalBO Raca
        {
            get
            {
                // Loaded on first read; a missing breed throws rather than returning null, so
                // reading Raca or Movimentos can fail this way.
                if (raca == null)
                {
                    raca = repositorio.RacasAnimais.Consulta(IdRaca);

                    if (raca == null)
                        throw new Exception(string.Format("Raça {0} não encontrada!", IdRaca));

                    raca.Repositorio = repositorio;
                }

                return raca;
            }
        }

        public MovimentosDeAnimalDTO Movimentos
        {
            get
            {
                // Queried on every read with nothing cached; the GTA company and number come from
                // the first item only and stay null when the list is empty.
                var itens = repositorio.MovimentosDeAnimais.Lista(Id);
                var movimento = itens.Any() ? itens.First() : null;

                MovimentosDeAnimalDTO movimentos = new MovimentosDeAnimalDTO()
                {
                    Itens = itens,
                    CategoriaDoAnimal = Categoria,
                    CodigoDoAnimal = Codigo,
                    IdAnimal = Id,
                    NomeDaEmpresaGTA = movimento?.NomeDaEmpresaGTA,
                    NumeroDaGTA = movimento?.NumeroDaGTA,
                    ProcedenciaDoAnimal = Procedencia,
                    RacaDoAnimal = Raca.Nome
                };

                return movimentos;
            }
        }

        #endregion

        #region Methods

        public void Atualiza(AnimalDTO animalDTO)
        {
            // Each value goes through its setter, so unchanged ones are skipped and an IdRaca
            // change clears the cached breed; TimeStamp is not part of Equals.
            Categoria = animalDTO.Categoria;
            Codigo = animalDTO.Codigo;
            Codigo2 = animalDTO.Codigo2;
            Codigo3 = animalDTO.Codigo3;
            CodigoAntigo = animalDTO.CodigoAntigo;
            IdRaca = animalDTO.IdRaca;
            Procedencia = animalDTO.Procedencia;
            TimeStamp = animalDTO.TimeStamp;
        }

        public void Valida()
        {
            // Checks every required field before failing, so one exception lists all missing
            // items, one per line; IdRaca 0 counts as no breed.
            StringBuilder sb = new StringBuilder();

            if (string.IsNullOrEmpty(Codigo))
                sb.AppendLine("Identificação não informada!");

            if (string.IsNullOrEmpty(Categoria))
                sb.AppendLine("Categoria não informada!");

            if (IdRaca == 0)
                sb.AppendLine("Raça não informada!");

            if (sb.Length > 0)
                throw new Exception(sb.ToString());
        }

        public void ExcluiMovimento(int idMovimento)
        {
            MovimentosDeAnimalDTO movimentos = Movimentos;

            MovimentosDeAnimalDTO.Item movimento = movimentos.Itens
                .FirstOrDefault(m => m.IdMovimento == idMovimento);

            if (movimento == null)
                throw new Exception(string.Format(
                    "O animal {0} não consta no movimento {1} ou o movimento {2} não existe!",
                    Id, idMovimento, idMovimento));

            // An entry cannot be removed while a later exit exists, meaning one dated on or after
            // it with a greater id. Example: entry id 5 on day 10 is blocked by exit id 7 on day
            // 12 but not by exit id 3 on day 12. Exits skip this check.
            if (movimento.IsEntrada)
            {
                var subsequentes = movimentos.Itens
                    .Where(m => m.IsSaida && m.Data >= movimento.Data && m.IdMovimento > idMovimento);

                if (subsequentes.Any())
                    throw new Exception("Operação não permitida devido à existência de movimentos de saída subsequentes!");
            }

            // Deletes in the repository first, then drops the item from the list just loaded.
            repositorio.MovimentosDeAnimais.Exclui(Id, idMovimento);
            movimentos.Itens.Remove(movimento);
        }

        public bool ReatribuiCodigoSeNecessario(string codigoAntigo, string novoCodigo)
        {
            if (string.IsNullOrEmpty(codigoAntigo))
                return false;

            // The same pair already applied returns false, so repeating a call changes nothing.
            if (codigoAntigo == CodigoAntigo && novoCodigo == Codigo)
                return false;

            // Example: with Codigo "B2" and CodigoAntigo "A1", ("A1","B2") returns false above and
            // ("A1","C3") throws here.
            if (codigoAntigo == CodigoAntigo && novoCodigo != Codigo)
                throw new Exception("Animal " + this.Codigo + " já sofreu uma reatribuição de código!");

            // From Codigo "A1" and no CodigoAntigo, ("A1","B2") leaves CodigoAntigo "A1" and
            // Codigo "B2" and returns true.
            CodigoAntigo = Codigo;
            Codigo = novoCodigo;

            return true;
        }

        /// <summary>
        /// An overload, not an override of object.Equals; compares Id and all data fields but not
        /// TimeStamp, and returns false for null.
        /// </summary>
        public bool Equals(AnimalDTO animalDTO)
        {
            if (animalDTO == null)
                return false;

            return Categoria == animalDTO.Categoria &&
                   Codigo == animalDTO.Codigo &&
                   Codigo2 == animalDTO.Codigo2 &&
                   Codigo3 == animalDTO.Codigo3 &&
                   CodigoAntigo == animalDTO.CodigoAntigo &&
                   Id == animalDTO.Id &&
                   IdRaca == animalDTO.IdRaca &&
                   Procedencia == animalDTO.Procedencia;
        }

        #endregion
    }
}
