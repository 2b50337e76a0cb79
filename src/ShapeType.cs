/*
 * The legacy shape pieces, in the order of their ids in ConfigShape (carre, rond, triangle, etoile,
 * goutte, haricot).
 */
public enum ShapeType
{
    SQUARE,
    CIRCLE,
    TRIANGLE,
    STAR,
    ELLIPSE,
    DIAMOND
}
