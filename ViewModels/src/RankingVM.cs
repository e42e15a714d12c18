/*
 * Ranking row that pairs a category's code, description, count and order with an entry's identity,
 * owner, city, birth date, registration number, animal sex and total value. All of these are plain
 * settable properties.
 */
using Dominio.ObjetosValor;
using System;

namespace ViewModels
{
    public class RankingVM
    {
        public int Codigo { get; set; }
        public string Descricao { get; set; }
        public int Quantidade { get; set; }
        public int Ordem { get; set; }

        public virtual long ID { get; set; }
        public virtual string Nome { get; set; }
        public virtual string Proprietario { get; set; }
        public virtual string NomeCidade { get; set; }
        public virtual DateTime? DataNascimento { get; set; }

        public virtual string NumeroRegistro { get; set; }
        public virtual SexoAnimal SexoAnimal { get; set; }
        public decimal ValorTotal { get; set; }
    }
}
