package sample;

import java.util.ArrayList;
import java.util.List;

import jarchitect.cqlinq.CQLinqConstraint;

@CQLinqConstraint(name = "Circles stay small", query = "warnif count > 0 from t in Types where t.NbMethods > 20 select t", isCriticalRule = true)
public class Circle extends Shape implements Drawable {
    private double radius;
    private List<String> labels = new ArrayList<String>();

    public static class Label {
        public String text;
    }

    public Circle(double radius) {
        this.radius = radius;
    }

    public double area() {
        return Math.PI * radius * radius;
    }

    public void setRadius(double radius) {
        this.radius = radius;
    }

    public void draw() {
        Label label = new Label();
        label.text = getName();
        labels.add(label.text);
        area();
    }

    public int countDown(int n) {
        int steps = 0;
        if (n > 0) {
            do {
                steps++;
                n--;
            } while (n > 0);
        }
        return steps;
    }
}
