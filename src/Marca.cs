/*
 * Holds a float value paired with a System.Drawing color, both set at construction and replaceable
 * later through the setters.
 */
using System.Drawing;
namespace CSampler_Pro {
    public class Marca {
        private float valor;
        private Color colorMarca;
        //construtor
        public Marca(float v, Color c) {
            this.valor = v;
            this.colorMarca = c;
        }
        //setters
        public void setValor(float v) {
            valor = v;
        }
        public void setColor(Color c) {
            colorMarca = c;
        }
        //getters
        public float getValor() {
            return valor;
        }
        /// <summary>
        /// Color is a struct, so callers get a copy and changing it does not alter the stored
        /// color.
        /// </summary>
        public Color getColor() {
            return colorMarca;
        }

        //destrutor
        ~Marca() {

        }
    }
}
