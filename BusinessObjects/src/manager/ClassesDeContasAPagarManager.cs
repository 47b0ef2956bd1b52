/*
 * Maps ClasseDeContaAPagarEntity records to and from ClassesDeContasAPagarDTO.ClasseDTO objects
 * through the static GenericDAO and ClasseDeContaAPagarDAO. GetDTO lists every stored class.
 * Delete and save first load the entity by the DTO's IdClasse, and the name check delegates to the
 * DAO.
 */
using System.Collections.Generic;
using DataAccess.DAO;
using DataAccess.Entity;
using Domain.entity;
using DataTransfer.DTO;

namespace BusinessObjects.manager
{
    public class ClassesDeContasAPagarManager
    {
        public static ClassesDeContasAPagarDTO GetDTO()
        {
            var classesDeContasAPagarDTO = new ClassesDeContasAPagarDTO();

            var classesDeContasAPagar = GenericDAO<ClasseDeContaAPagarEntity>.GetAll();

            // The list is assigned before the loop, so no rows yields an empty Classes list rather
            // than null.
            classesDeContasAPagarDTO.Classes = new List<ClassesDeContasAPagarDTO.ClasseDTO>();
            foreach (var classeDeContasAPagar in classesDeContasAPagar)
            {
                var classeDTO = new ClassesDeContasAPagarDTO.ClasseDTO();
                classeDTO.IdClasse = classeDeContasAPagar.Id;
                classeDTO.Nome = classeDeContasAPagar.Nome;
                classeDTO.DiasInicial = classeDeContasAPagar.DiasInicial;
                classeDTO.DiasFinal = classeDeContasAPagar.DiasFinal;

                classesDeContasAPagarDTO.Classes.Add(classeDTO);
            }

            return classesDeContasAPagarDTO;
        }

        public static bool DeleteClasseDeContaAPagar(ClassesDeContasAPagarDTO.ClasseDTO classeDTO)
        {
            var classeDeContaAPagar = GenericDAO<ClasseDeContaAPagarEntity>.Get(classeDTO.IdClasse);

            // The bool reported by GenericDAO.Delete is returned unchanged; this method adds no
            // check of its own.
            var isDeleted = GenericDAO<ClasseDeContaAPagarEntity>.Delete(classeDeContaAPagar);

            return isDeleted;
        }

        public static bool IsUniqueClasseDeContaAPagarNome(ClassesDeContasAPagarDTO.ClasseDTO classeDTO)
        {
            // Only Id and Nome are set on a transient entity, and the DAO decides uniqueness from
            // these two values.
            var classeDeContaAPagar = new ClasseDeContaAPagarEntity() { Id = classeDTO.IdClasse, Nome = classeDTO.Nome };
            var isUnique = ClasseDeContaAPagarDAO.IsUniqueClasseDeContaAPagarNome(classeDeContaAPagar);
            return isUnique;
        }

        public static ClassesDeContasAPagarDTO.ClasseDTO SaveClasseDeContaAPagar(ClassesDeContasAPagarDTO.ClasseDTO classeDTO)
        {
            // The stored entity is loaded first and then overwritten field by field from the DTO.
            var classeDeContaAPagar = GenericDAO<ClasseDeContaAPagarEntity>.Get(classeDTO.IdClasse);
            classeDeContaAPagar.Id = classeDTO.IdClasse;
            classeDeContaAPagar.Nome = classeDTO.Nome;
            classeDeContaAPagar.DiasInicial = classeDTO.DiasInicial;
            classeDeContaAPagar.DiasFinal = classeDTO.DiasFinal;

            EntityMsgWrapper retorno = GenericDAO<ClasseDeContaAPagarEntity>.Save(classeDeContaAPagar);

            // On error the same DTO is returned with HasErrors true and its IdClasse unchanged.
            if (retorno.HasErrors)
            {
                classeDTO.HasErrors = true;
                return classeDTO;
            }
            else
            {
                // On success IdClasse is copied back from the entity after Save, so the caller
                // sees the Id the entity holds once saved.
                classeDTO.IdClasse = classeDeContaAPagar.Id;
                classeDTO.HasErrors = false;
                return classeDTO;
            }
        }
    }
}
