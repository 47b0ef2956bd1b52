/*
 * Converts between ClasseDeContaAReceberEntity and ClassesDeContasAReceberDTO.ClasseDTO. It uses
 * GenericDAO to list, load, delete and save, and ClasseDeContaAReceberDAO for the name-uniqueness
 * check. Every operation except GetDTO addresses one record by the DTO's IdClasse. Results come
 * back either as a bool or as the same DTO updated in place.
 */
using System.Collections.Generic;
using DataAccess.DAO;
using DataAccess.Entity;
using Domain.entity;
using DataTransfer.DTO;

namespace BusinessObjects.manager
{
    public class ClassesDeContasAReceberManager
    {
        public static ClassesDeContasAReceberDTO GetDTO()
        {
            var classesDeContasAReceberDTO = new ClassesDeContasAReceberDTO();

            var classesDeContasAReceber = GenericDAO<ClasseDeContaAReceberEntity>.GetAll();

            // Classes is assigned before the loop, so an empty result from GetAll gives an empty
            // list, not null.
            classesDeContasAReceberDTO.Classes = new List<ClassesDeContasAReceberDTO.ClasseDTO>();
            foreach (var classeDeContasAReceber in classesDeContasAReceber)
            {
                var classeDTO = new ClassesDeContasAReceberDTO.ClasseDTO();
                classeDTO.IdClasse = classeDeContasAReceber.Id;
                classeDTO.Nome = classeDeContasAReceber.Nome;
                classeDTO.DiasInicial = classeDeContasAReceber.DiasInicial;
                classeDTO.DiasFinal = classeDeContasAReceber.DiasFinal;

                classesDeContasAReceberDTO.Classes.Add(classeDTO);
            }

            return classesDeContasAReceberDTO;
        }

        public static bool DeleteClasseDeContaAReceber(ClassesDeContasAReceberDTO.ClasseDTO classeDTO)
        {
            var classeDeContaAReceber = GenericDAO<ClasseDeContaAReceberEntity>.Get(classeDTO.IdClasse);

            // Passes through whatever GenericDAO.Delete reports for the entity loaded by IdClasse.
            var isDeleted = GenericDAO<ClasseDeContaAReceberEntity>.Delete(classeDeContaAReceber);

            return isDeleted;
        }

        public static bool IsUniqueClasseDeContaAReceberNome(ClassesDeContasAReceberDTO.ClasseDTO classeDTO)
        {
            // A transient entity with just Id and Nome is enough input for the DAO's uniqueness
            // check; the other fields stay at their defaults.
            var classeDeContaAReceber = new ClasseDeContaAReceberEntity() { Id = classeDTO.IdClasse, Nome = classeDTO.Nome };
            var isUnique = ClasseDeContaAReceberDAO.IsUniqueClasseDeContaAReceberNome(classeDeContaAReceber);
            return isUnique;
        }

        public static ClassesDeContasAReceberDTO.ClasseDTO SaveClasseDeContaAReceber(ClassesDeContasAReceberDTO.ClasseDTO classeDTO)
        {
            // Loads by IdClasse and copies the DTO's four fields onto the loaded entity before
            // saving. Id is set again from the DTO.
            var classeDeContaAReceber = GenericDAO<ClasseDeContaAReceberEntity>.Get(classeDTO.IdClasse);
            classeDeContaAReceber.Id = classeDTO.IdClasse;
            classeDeContaAReceber.Nome = classeDTO.Nome;
            classeDeContaAReceber.DiasInicial = classeDTO.DiasInicial;
            classeDeContaAReceber.DiasFinal = classeDTO.DiasFinal;

            EntityMsgWrapper retorno = GenericDAO<ClasseDeContaAReceberEntity>.Save(classeDeContaAReceber);

            // The DTO itself is mutated and returned in both branches. Only HasErrors changes,
            // plus IdClasse on success.
            if (retorno.HasErrors)
            {
                classeDTO.HasErrors = true;
                return classeDTO;
            }
            else
            {
                // IdClasse is taken from the entity after Save, so the DTO reflects the Id the
                // saved entity holds.
                classeDTO.IdClasse = classeDeContaAReceber.Id;
                classeDTO.HasErrors = false;
                return classeDTO;
            }
        }
    }
}
