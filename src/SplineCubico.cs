/*
 * Fits a natural cubic spline through points set with setX and setY, whose x must strictly
 * increase because interval widths are divisors. calculaParamsSplineCubico must run after the
 * points are set and before getPuntoCurva; it solves the tridiagonal system for the second
 * derivatives p, with both ends fixed at 0, by forward elimination then back substitution.
 */
namespace CSampler_Pro
{
    public class SplineCubico
    {
        private float[] x;
        private float[] y;
        private float[] p;
        private float[] u;
        private int cantidadPuntos;


        public SplineCubico(int cantPuntosInterpolar)
        {
            this.cantidadPuntos = cantPuntosInterpolar;
            this.x = new float[this.cantidadPuntos];
            this.y = new float[this.cantidadPuntos];
            this.p = new float[this.cantidadPuntos];
            this.u = new float[this.cantidadPuntos];
        }


        public void setX(int nroPunto, float valorX) { this.x[nroPunto] = valorX; }
        public void setY(int nroPunto, float valorY) { this.y[nroPunto] = valorY; }
        public float getX(int nroPunto) { return (this.x[nroPunto]); }
        public float getY(int nroPunto) { return (this.y[nroPunto]); }



        public void calculaParamsSplineCubico()
        {
            int i;
            float[] D = new float[this.cantidadPuntos];
            float[] diag = new float[this.cantidadPuntos];

            for (i = 1; i <= this.cantidadPuntos - 2; i++) diag[i] = (2 * (this.x[i + 1] - this.x[i - 1]));
            for (i = 0; i <= this.cantidadPuntos - 2; i++) this.u[i] = this.x[i + 1] - this.x[i];

            for (i = 1; i <= this.cantidadPuntos - 2; i++) D[i] = (6 * ((this.y[i + 1] - this.y[i]) / this.u[i] - (this.y[i] - this.y[i - 1]) / this.u[i - 1]));

            for (i = 1; i <= this.cantidadPuntos - 3; i++)
            {
                D[i + 1] = D[i + 1] - D[i] * this.u[i] / diag[i]; // nueva D
                diag[i + 1] = diag[i + 1] - this.u[i] * this.u[i] / diag[i]; // nueva diagonal
            }

            this.p[0] = 0;
            for (i = this.cantidadPuntos - 2; i >= 1; i--)
                this.p[i] = (D[i] - this.u[i] * this.p[i + 1]) / diag[i];
            this.p[this.cantidadPuntos - 1] = 0;
        }

        private float F(float x)
        {
            return ((x * x * x) - x);
        }

        /// <summary>
        /// Evaluates interval i, from x[i] to x[i+1], at v; F is 0 at t = 0 and t = 1, so the curve
        /// meets both points. For x 0, 1, 2 and y 0, 1, 0, p[1] is -3, and v = 0.5 gives 0.5 +
        /// 0.1875 = 0.6875.
        /// </summary>
        public float getPuntoCurva(int i, float v)
        {
            float t = (v - this.x[i]) / this.u[i];
            return (t * this.y[i + 1] + (1 - t) * this.y[i] + this.u[i] * this.u[i] * (F(t) * this.p[i + 1] + F(1 - t) * this.p[i]) / 6);
        }

    }

}
