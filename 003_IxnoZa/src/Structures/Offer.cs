/*
 * Stores one order-book entry: side, position, price type, price, volume and a Dirty flag. A new
 * offer starts with Dirty set and a Normal price type. ToString gives a one-line summary.
 */
namespace IxnoZa.Structures {
    public class Offer {
        private OrderSide offerSide;
        private int         position;
        private PriceType   priceType;
        private float       price;
        private long        volume;
        private bool        dirty;

        public OrderSide OfferSide { get { return offerSide; } set { offerSide = value; } }
        public int Position { get { return position; } set { position = value; } }
        public PriceType PriceType { get { return priceType; } set { priceType = value; } }
        /// <summary>
        /// Virtual, so a subclass can change how the price is stored or worked out.
        /// </summary>
        public virtual float Price { get { return price; } set { price = value; } }
        public long Volume { get { return volume; } set { volume = value; } }
        public bool Dirty { get { return dirty; } set { dirty = value; } }

        public Offer() {
            // A new offer starts with Dirty set; after that the flag changes only through the
            // Dirty property.
            dirty = true;
            priceType = PriceType.Normal;
        }

        public override string ToString() {
            // For position 3, price 10.5, volume 100 and side Buy this gives "#3 10.50 100 Buy".
            // "N2" uses the current culture, so the price may read "10,50" and gets group
            // separators such as "1,234.50".
            return "#" + position.ToString() + " " + price.ToString("N2") + " " + volume.ToString() + " " + offerSide.ToString();
        }
    }
}
