/*
 * Equality and hash code come only from the wrapped Category, so models with different titles or
 * SupportMap flags but equal categories compare equal.
 */
using System;
using Dorvira.DomainEntities;

namespace Dorvira.AppServices.DataModels
{
    public class CategoryDataModel : IEquatable<CategoryDataModel>
    {
        public string Id { get; set; }

        public string Title { get; set; }
        
        public bool SupportMap { get; set; }
        
        public Category Category { get; set; }

        public bool Equals(CategoryDataModel other)
        {
            return Category.Equals(other.Category);
        }

        public override int GetHashCode()
        {
            return  Category.GetHashCode();
        }
    }
}
