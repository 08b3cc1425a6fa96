-- Squared RGB distance from each product's nearest colour to any asked colour (rpar, gpar, bpar);
-- the caller's WHERE on rpar/gpar/bpar is pushed down to the 0..255 table.
CREATE VIEW VColorMatch AS
WITH RECURSIVE n(v) AS (SELECT 0 UNION ALL SELECT v + 1 FROM n WHERE v < 255)
SELECT C.ProductId, r.v AS rpar, g.v AS gpar, b.v AS bpar,
    MIN((C.RValue - r.v) * (C.RValue - r.v) + (C.GValue - g.v) * (C.GValue - g.v) + (C.BValue - b.v) * (C.BValue - b.v)) AS distance
FROM n r, n g, n b, ProductColorModel C
GROUP BY C.ProductId, r.v, g.v, b.v
