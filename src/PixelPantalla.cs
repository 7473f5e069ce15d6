/*
 * Holds what is chosen for one screen column xPantalla: a minimum, a maximum and a single value,
 * each paired with its y coordinate, plus tiempoDistanciaValorElegido for the chosen value. Every
 * field is read and written through plain getters and setters with no checks, so only the
 * constructor sets any rule.
 */
namespace CSampler_Pro
{
    public class PixelPantalla
    {
        private int xPantalla;
        private float valorMinimoElegido;
        private float yValorMinimoElegido;
        private float valorMaximoElegido;
        private float yValorMaximoElegido;
        private float valorElegido;
        private float yValorElegido;
        private float tiempoDistanciaValorElegido;


        /// <summary>
        /// The minimum starts at 9999999 and the maximum at -9999999, so any value between them
        /// lies below the first and above the second; valorElegido starts at 9999999 and
        /// tiempoDistanciaValorElegido at -999999, while xPantalla and the y fields start at 0.
        /// </summary>
        public PixelPantalla()
        {
            this.valorMinimoElegido = (float)(9999999.00);
            this.valorMaximoElegido = (float)(-9999999.00);
            this.valorElegido = (float)(9999999.00);
            this.tiempoDistanciaValorElegido = (float)(-999999.00);
        }
        
        public int getXpantalla()
        {
            return (this.xPantalla);
        }
        public float getValorMinimoElegido()
        {
            return (this.valorMinimoElegido);
        }
        public float getValorMaximoElegido()
        {
            return (this.valorMaximoElegido);
        }
        public float getValorElegido()
        {
            return (this.valorElegido);
        }
        public float getYvalorMinimoElegido()
        {
            return (this.yValorMinimoElegido);
        }
        public float getyValorMaximoElegido()
        {
            return (this.yValorMaximoElegido);
        }
        public float getYvalorElegido()
        {
            return (this.yValorElegido);
        }
        public float getTiempoDistanciaValorElegido()
        {
            return (this.tiempoDistanciaValorElegido);
        }


        public void setXpantalla(int x)
        {
            this.xPantalla = x;
        }
        public void setValorMinimoElegido(float valor)
        {
            this.valorMinimoElegido = valor;
        }
        public void setValorMaximoElegido(float valor)
        {
            this.valorMaximoElegido = valor;
        }
        public void setValorElegido(float valor)
        {
            this.valorElegido = valor;
        }
        public void setyValorMinimoElegido(float valor)
        {
            this.yValorMinimoElegido = valor;
        }
        public void setyValorMaximoElegido(float valor)
        {
            this.yValorMaximoElegido = valor;
        }
        public void setyValorElegido(float valor)
        {
            this.yValorElegido = valor;
        }
        public void setTiempoDistanciaValorElegido(float tiempo)
        {
            this.tiempoDistanciaValorElegido = tiempo;
        }

    }
}
