package shop.legacy;

public class Old {
}
