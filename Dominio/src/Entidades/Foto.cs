/*
 * Describes one photo in a gallery by its file name, caption and cover flag. The thumbnail name is
 * derived from the file name.
 */
using Dominio.ObjetosValor;
using Dominio.Servicos;
using System;

namespace Dominio.Entidades
{
    public class Foto : IEntidade
    {
        public virtual GaleriaFotos GaleriaFoto { get; set; }

        public virtual String Legenda { get; set; }

        public virtual String ArquivoFisico { get; set; }

        public virtual String Thumbnail
        {
            get
            {
                // The prefix goes in front of the whole value, so "a.jpg" gives "thumb_a.jpg". A
                // value with a folder would get the prefix before the folder.
                return string.Format("thumb_{0}", this.ArquivoFisico);
            }
        }

        public virtual Int64 ID { get; set; }

        public virtual Boolean CapaGaleria { get; set; }

        public virtual Situacao Situacao { get; set; }

        public virtual string Validar()
        {
            return Validacao<Foto>.Validar(this);
        }
    }
}
