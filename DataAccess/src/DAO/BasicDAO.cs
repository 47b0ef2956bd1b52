/*
 * GenericDAO limited to BasicEntity types that have a parameterless constructor.
 */
using Domain.entity;

namespace DataAccess.DAO
{
    public class BasicDAO<T> : GenericDAO<T> where T : BasicEntity, new() { }
}
