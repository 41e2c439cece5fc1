/*
 * Holds a snapshot of one box: its code, article, pallet type, current warehouse and location, lot
 * and two optional quantities. All of these are fixed at construction and read through get-only
 * properties. Two boxes are equal only when all eight values match. The hash uses the code alone,
 * so equal boxes always hash alike, while boxes that share a code but differ elsewhere only share
 * a hash bucket.
 */
using System;

namespace Dalrazo.Sga.CambioUbicacion
{
    public class Caja
        : IEquatable<Caja>
    {
        /// <summary>
        /// Assigned only in the constructor and never reassigned, so an instance cannot change
        /// after creation. The constructor checks none of these values for null.
        /// </summary>
        private string codigo;
        private string gaart_cod;
        private string gvpalletip_cod;
        private string gaalmnom_act;
        private string gaubic_act;
        private string lote;
        private decimal? cantidad1;
        private decimal? cantidad2;

        public Caja(string codigo, string gaart_cod, string gvpalletip_cod, string gaalmnom_act, string gaubic_act, string lote, decimal? cantidad1, decimal? cantidad2)
        {
            this.codigo = codigo;
            this.gaart_cod = gaart_cod;
            this.gvpalletip_cod = gvpalletip_cod;
            this.gaalmnom_act = gaalmnom_act;
            this.gaubic_act = gaubic_act;
            this.lote = lote;
            this.cantidad1 = cantidad1;
            this.cantidad2 = cantidad2;

        }

        public string Codigo
        {
            get
            {
                return codigo;
            }
        }

        public string Articulo
        {
            get
            {
                return this.gaart_cod;
            }
        }

        public string Pale_tipo
        {
            get
            {
                return this.gvpalletip_cod;
            }
        }

        public string Almacen_Actual
        {
            get
            {
                return this.gaalmnom_act;
            }
        }

        public string Ubicacion_Actual
        {
            get
            {
                return this.gaubic_act;
            }
        }

        public string Lote
        {
            get
            {
                return this.lote;
            }
        }

        public decimal? Cantidad1
        {
            get
            {
                return this.cantidad1;
            }
        }

        public decimal? Cantidad2
        {
            get
            {
                return this.cantidad2;
            }
        }


        /// <summary>
        /// Requires the exact same runtime type, so an instance of a derived class never equals a
        /// plain Caja, even when every field matches.
        /// </summary>
        public override bool Equals(object obj) {
            if (obj == null || GetType() != obj.GetType()) {
                return false;
            } else {
                return Equals((Caja)obj);
            }
        }

        /// <summary>
        /// Consistent with Equals, which requires equal codigo. Two unequal boxes with the same
        /// code simply collide in hashed collections.
        /// </summary>
        public override int GetHashCode() {
            return this.codigo.GetHashCode();
        }

        /// <summary>
        /// Strings compare by value, and the nullable quantities use lifted equality. Two nulls
        /// match, but null against 0 does not, so a box with cantidad1 null is not equal to one
        /// with cantidad1 0.
        /// </summary>
        public bool Equals(Caja otro) {
            return
                this.codigo == otro.codigo &&
                this.gaart_cod == otro.gaart_cod &&
                this.gvpalletip_cod == otro.gvpalletip_cod &&
                this.gaalmnom_act == otro.gaalmnom_act &&
                this.gaubic_act == otro.gaubic_act &&
                this.lote == otro.lote &&
                this.cantidad1 == otro.cantidad1 &&
                this.cantidad2 == otro.cantidad2;
        }
    }
}
