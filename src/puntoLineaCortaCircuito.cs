/*
 * Holds one point that pairs integer x and y positions with a float latitude and longitude, set
 * together by the constructor and changeable one at a time through the setters.
 */
namespace CSampler_Pro
{
    public class puntoLineaCortaCircuito
    {
        private int x;
        private int y;
        private float latitud;
        private float longitud;

        /// <summary>
        /// Stores the four values as given, with no check on either pair.
        /// </summary>
        public puntoLineaCortaCircuito(int valorX, int valorY, float valorLatitud, float valorLongitud)
        {
            this.x = valorX;
            this.y = valorY;
            this.latitud = valorLatitud;
            this.longitud = valorLongitud;
        }

        public int getX() { return (this.x); }
        public int getY() { return (this.y); }
        public float getLatitud() { return (this.latitud); }
        public float getLongitud() { return (this.longitud); }
        public void setX(int valorX) { this.x = valorX; }
        public void setY(int valorY) { this.y = valorY; }
        public void setLatitud(float valorLatitud) { this.latitud = valorLatitud; }
        public void setLongitud(float valorLongitud) { this.longitud = valorLongitud; }
    }

}
